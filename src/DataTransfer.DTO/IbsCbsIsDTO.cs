/*
 * Result shape for the tax calculation: one IbsCbs group and one Is group, built from classes
 * nested inside IbsCbsIsDTO, so other code names them as IbsCbsIsDTO.X. It holds data only, so
 * every value and total is set by whoever fills it. Nullable decimals can stay unset and then drop
 * out of JSON written with nulls ignored, as the example prints it. Plain decimals are always
 * written and default to 0.
 */
namespace DataTransfer.DTO
{
    public class IbsCbsIsDTO
    {
        public IbsCbsDTO IbsCbs { get; set; }
        public IsDTO Is { get; set; }

        public class IbsCbsDTO
        {
            public SituacaoTributariaDTO SituacaoTributaria { get; set; }
            public ClasseTributariaDTO ClasseTributaria { get; set; }
            /// <summary>
            /// The example sets ValorBcIbsCbs on this group and then passes the whole group to
            /// CalculaFechamento.
            /// </summary>
            public IbsCbsRegimeGeralDTO IbsCbsRegimeGeral { get; set; }
            public IbsCbsMonofasicoDTO IbsCbsMonofasico { get; set; }
            public TransferenciaDeCreditoDTO TransferenciaDeCredito { get; set; }
            public CreditoPresumidoOperacaoDTO CreditoPresumidoOperacao { get; set; }
            public CreditoPresumidoIbsZfmDTO CreditoPresumidoIbsZfm { get; set; }
        }

        public class IbsCbsRegimeGeralDTO
        {
            public decimal ValorBcIbsCbs { get; set; }
            /// <summary>
            /// The UF, municipal and CBS parts share the GrupoDeTributoDTO shape, each with its own
            /// rate and values.
            /// </summary>
            public GrupoDeTributoDTO IbsDaUF { get; set; }
            public GrupoDeTributoDTO IbsDoMunicipio { get; set; }
            /// <summary>
            /// This sum is a separate field; nothing in the class keeps it in step with the
            /// ValorTributo of IbsDaUF and IbsDoMunicipio.
            /// </summary>
            public decimal? ValorIbs { get; set; }
            public GrupoDeTributoDTO Cbs { get; set; }
            public IbsCbsTributacaoRegularDTO TributacaoRegular { get; set; }
        }

        public class GrupoDeTributoDTO
        {
            public decimal Aliquota { get; set; }
            /// <summary>
            /// Diferido and ReducaoDeAliquota stay null unless they are assigned, so readers must
            /// check them before use.
            /// </summary>
            public IbsCbsDiferidoDTO Diferido { get; set; }
            public decimal? ValorDevolucaoTributo { get; set; }
            public IbsCbsReducaoDeAliquotaDTO ReducaoDeAliquota { get; set; }
            public decimal? ValorTributo { get; set; }
        }

        public class IbsCbsDiferidoDTO
        {
            public decimal PercDiferimento { get; set; }
            public decimal ValorDiferimento { get; set; }
        }

        public class IbsCbsReducaoDeAliquotaDTO
        {
            public decimal PercReducaoAliquota { get; set; }
            public decimal AliquotaEfetiva { get; set; }
        }

        /// <summary>
        /// Refers to situation and class by nullable int ids, unlike IbsCbsDTO, which holds the
        /// full objects.
        /// </summary>
        public class IbsCbsTributacaoRegularDTO
        {
            public int? IdSituacaoTributaria { get; set; }
            public int? IdClasseTributaria { get; set; }
            public decimal? AliquotaIbsUf { get; set; }
            public decimal? ValorIbsUf { get; set; }
            public decimal? AliquotaIbsMunicipio { get; set; }
            public decimal? ValorIbsMunicipio { get; set; }
            public decimal? AliquotaCbs { get; set; }
            public decimal? ValorCbs { get; set; }
        }

        /// <summary>
        /// Four subgroups share one shape. The two totals are plain decimals stored apart from the
        /// subgroups, not derived from them.
        /// </summary>
        public class IbsCbsMonofasicoDTO
        {
            public SubgrupoIbsCbsMonofasicoDTO IbsCbsMonofasicoPadrao { get; set; }
            public SubgrupoIbsCbsMonofasicoDTO IbsCbsMonofasicoSujeitoARetencao { get; set; }
            public SubgrupoIbsCbsMonofasicoDTO IbsCbsMonofasicoRetidoAnteriormente { get; set; }
            public SubgrupoIbsCbsMonofasicoDTO IbsCbsMonofasicoDiferido { get; set; }
            public decimal TotalIbsMonofasico { get; set; }
            public decimal TotalCbsMonofasico { get; set; }
        }

        public class SubgrupoIbsCbsMonofasicoDTO
        {
            public decimal? QuantidadeTributada { get; set; }
            public decimal? AliquotaIbs { get; set; }
            public decimal? AliquotaCbs { get; set; }
            public decimal? ValorIbs { get; set; }
            public decimal? ValorCbs { get; set; }
        }

        /// <summary>
        /// Both values are plain decimals, so an unfilled transfer still shows 0 instead of being
        /// absent.
        /// </summary>
        public class TransferenciaDeCreditoDTO
        {
            public decimal ValorIbs { get; set; }
            public decimal ValorCbs { get; set; }
        }

        public class CreditoPresumidoOperacaoDTO
        {
            public string Codigo { get; set; }
            public decimal ValorBaseDeCalculo { get; set; }
            public CreditoPresumidoDTO CreditoPresumidoIbs { get; set; }
            public CreditoPresumidoDTO CreditoPresumidoCbs { get; set; }
        }

        /// <summary>
        /// Used once for IBS and once for CBS inside CreditoPresumidoOperacaoDTO.
        /// </summary>
        public class CreditoPresumidoDTO
        {
            public decimal? PercentagemCredito { get; set; }
            public decimal? ValorCredito { get; set; }
            public decimal? ValorCreditoCondicaoSuspensiva { get; set; }
        }

        public class CreditoPresumidoIbsZfmDTO
        {
            /// <summary>
            /// Kept as text; no format is enforced here.
            /// </summary>
            public string CompetenciaApuracao { get; set; }
            public string Tipo { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Carries its own situation and class, separate from the IBS/CBS pair. Both AliquotaIs and
        /// AliquotaIsEspecifica are present, with UTribIs and QuantidadeTributavelIs beside them.
        /// </summary>
        public class IsDTO
        {
            public SituacaoTributariaDTO SituacaoTributaria { get; set; }
            public ClasseTributariaDTO ClasseTributaria { get; set; }
            public decimal? ValorBcIs { get; set; }
            public decimal? AliquotaIs { get; set; }
            public decimal? AliquotaIsEspecifica { get; set; }
            public string UTribIs { get; set; }
            public decimal? QuantidadeTributavelIs { get; set; }
            public decimal? ValorIs { get; set; }
        }
    }
}
