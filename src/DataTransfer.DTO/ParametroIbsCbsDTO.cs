/*
 * One parameter entry; a null IdItemDeEstoque makes it a general entry that ObtemParametroIbsCbs
 * matches by IdGrupo.
 */
namespace DataTransfer.DTO
{
    public class ParametroIbsCbsDTO
    {
        public int? IdItemDeEstoque { get; set; }
        public int? IdGrupo { get; set; }
        public SituacaoTributariaDTO SituacaoTributaria { get; set; }
        public ClasseTributariaDTO ClasseTributaria { get; set; }
    }
}
