/*
 * Amounts an operation supplies for the base calculation. All are non-nullable decimals that
 * default to 0, so callers set only what applies, as the example does with five of them. The class
 * holds no logic; how each amount affects the base is decided by its consumer.
 */
namespace DataTransfer.DTO
{
    public class ParametrosBaseDeCalculoIbsCbsDTO
    {
        public decimal valorFornecimento { get; set; }
        public decimal ajusteValorOperacao { get; set; }
        public decimal juros { get; set; }
        public decimal multas { get; set; }
        public decimal acrescimos { get; set; }
        public decimal encargos { get; set; }
        public decimal descontosCondicionais { get; set; }
        public decimal fretePorDentro { get; set; }
        public decimal outrosTributos { get; set; }
        public decimal impostoSeletivo { get; set; }
        public decimal demaisImportancias { get; set; }
        public decimal icms { get; set; }
        public decimal iss { get; set; }
        public decimal pis { get; set; }
        public decimal cofins { get; set; }
    }
}
