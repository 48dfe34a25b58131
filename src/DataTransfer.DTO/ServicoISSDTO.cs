/*
 * A service's situation, class and NBS code, passed to GeraTributos in place of a nature and a
 * stock item.
 */
namespace DataTransfer.DTO
{
    public class ServicoISSDTO
    {
        public SituacaoTributariaDTO SituacaoTributaria { get; set; }
        public ClasseTributariaDTO ClasseTributaria { get; set; }
        public ServicoNbsDTO ServicoNbs { get; set; }
    }
}
