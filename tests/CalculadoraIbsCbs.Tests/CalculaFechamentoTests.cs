/*
 * Checks that IbsCbsHelper.CalculaFechamento fills in each group's effective rate, deferred value
 * and tax from the base, rate, reduction, deferral and devolution, and then totals the IBS.
 */
using CaldaVo.CalculadoraIbsCbs;
using DataTransfer.DTO;
using Xunit;

namespace CalculadoraIbsCbs.Tests
{
    public class CalculaFechamentoTests
    {
        [Fact]
        public void RecalculaReducaoDiferimentoEDevolucaoDeCadaGrupo()
        {
            var regimeGeral = new IbsCbsIsDTO.IbsCbsRegimeGeralDTO
            {
                ValorBcIbsCbs = 1000M,
                IbsDaUF = new IbsCbsIsDTO.GrupoDeTributoDTO
                {
                    Aliquota = 0.1M,
                    ReducaoDeAliquota = new IbsCbsIsDTO.IbsCbsReducaoDeAliquotaDTO { PercReducaoAliquota = 60M },
                    Diferido = new IbsCbsIsDTO.IbsCbsDiferidoDTO { PercDiferimento = 50M },
                    ValorDevolucaoTributo = 0.05M
                },
                IbsDoMunicipio = new IbsCbsIsDTO.GrupoDeTributoDTO
                {
                    Aliquota = 0.1M,
                    Diferido = new IbsCbsIsDTO.IbsCbsDiferidoDTO { PercDiferimento = 100M }
                },
                Cbs = new IbsCbsIsDTO.GrupoDeTributoDTO
                {
                    Aliquota = 0.9M,
                    ReducaoDeAliquota = new IbsCbsIsDTO.IbsCbsReducaoDeAliquotaDTO { PercReducaoAliquota = 60M },
                    ValorDevolucaoTributo = 1M
                }
            };

            IbsCbsHelper.CalculaFechamento(regimeGeral);

            // 0.1 less its 60% reduction: 0.1 × 0.4 = 0.04.
            Assert.Equal(0.04M, regimeGeral.IbsDaUF.ReducaoDeAliquota.AliquotaEfetiva);
            Assert.Equal(0.20M, regimeGeral.IbsDaUF.Diferido.ValorDiferimento);
            // 1000 × 0.04 / 100 = 0.40, less 0.20 deferred and the 0.05 devolution, leaves 0.15.
            Assert.Equal(0.15M, regimeGeral.IbsDaUF.ValorTributo);
            // All of 1000 × 0.1 / 100 = 1.00 is deferred at 100%, so nothing is due.
            Assert.Equal(1.00M, regimeGeral.IbsDoMunicipio.Diferido.ValorDiferimento);
            Assert.Equal(0.00M, regimeGeral.IbsDoMunicipio.ValorTributo);
            // 0.9 reduced by 60% is 0.36, and 1000 × 0.36 / 100 = 3.60, less the 1.00 devolution.
            Assert.Equal(2.60M, regimeGeral.Cbs.ValorTributo);
            // UF 0.15 plus municipality 0.00.
            Assert.Equal(0.15M, regimeGeral.ValorIbs);
        }
    }
}
