/*
 * Round trip through ResultadoCalculoMapper. A full calculator JSON is deserialized, mapped to
 * IbsCbsIsDTO, and checked field by field. It is then mapped back and compared with the source as
 * JSON trees. A last case maps a DTO with empty IbsCbs and Is groups.
 */
using CaldaVo.CalculadoraIbsCbs;
using DataTransfer.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalculadoraIbsCbs.Tests
{
    public class ResultadoCalculoMapperTests
    {
        /// <summary>
        /// Fills IS, the general-regime groups with deferral, devolution and reduction, the regular
        /// taxation, the four monophasic groups, credit transfer, presumed credit and the ZFM
        /// credit. Each holds distinct numbers, so a value mapped into the wrong field changes the
        /// round-trip JSON.
        /// </summary>
        private const string resultado = @"{ ""objetos"": [ { ""nObj"": 1, ""tribCalc"": {
            ""IS"": { ""CSTIS"": ""000"", ""cClassTribIS"": ""000001"", ""vBCIS"": 100.0, ""pIS"": 10.0, ""pISEspec"": 1.5, ""uTrib"": ""UN"", ""qTrib"": 2.0, ""vIS"": 10.00 },
            ""IBSCBS"": { ""CST"": ""200"", ""cClassTrib"": ""200034"",
              ""gIBSCBS"": { ""vBC"": 1000.00,
                ""gIBSUF"": { ""pIBSUF"": 0.1, ""gDif"": { ""pDif"": 50, ""vDif"": 0.20 }, ""gDevTrib"": { ""vDevTrib"": 0.05 }, ""gRed"": { ""pRedAliq"": 60, ""pAliqEfet"": 0.04 }, ""vIBSUF"": 0.15 },
                ""gIBSMun"": { ""pIBSMun"": 0.2, ""gDif"": { ""pDif"": 10, ""vDif"": 0.08 }, ""gDevTrib"": { ""vDevTrib"": 0.01 }, ""gRed"": { ""pRedAliq"": 60, ""pAliqEfet"": 0.08 }, ""vIBSMun"": 0.71 },
                ""vIBS"": 0.86,
                ""gCBS"": { ""pCBS"": 0.9, ""gDif"": { ""pDif"": 20, ""vDif"": 0.72 }, ""gDevTrib"": { ""vDevTrib"": 0.50 }, ""gRed"": { ""pRedAliq"": 60, ""pAliqEfet"": 0.36 }, ""vCBS"": 2.38 },
                ""gTribRegular"": { ""CSTReg"": ""000"", ""cClassTribReg"": ""000001"", ""pAliqEfetRegIBSUF"": 0.1, ""vTribRegIBSUF"": 1.00, ""pAliqEfetRegIBSMun"": 0.2, ""vTribRegIBSMun"": 2.00, ""pAliqEfetRegCBS"": 0.9, ""vTribRegCBS"": 9.00 } },
              ""gIBSCBSMono"": {
                ""gMonoPadrao"": { ""qBCMono"": 10, ""adRemIBS"": 1.1, ""adRemCBS"": 1.2, ""vIBSMono"": 11.0, ""vCBSMono"": 12.0 },
                ""gMonoReten"": { ""qBCMonoReten"": 20, ""adRemIBSReten"": 2.1, ""vIBSMonoReten"": 42.0, ""adRemCBSReten"": 2.2, ""vCBSMonoReten"": 44.0 },
                ""gMonoRet"": { ""qBCMonoRet"": 30, ""adRemIBSRet"": 3.1, ""vIBSMonoRet"": 93.0, ""adRemCBSRet"": 3.2, ""vCBSMonoRet"": 96.0 },
                ""gMonoDif"": { ""qBCMonoDif"": 40, ""adRemIBSDif"": 4.1, ""vIBSMonoDif"": 164.0, ""adRemCBSDif"": 4.2, ""vCBSMonoDif"": 168.0 },
                ""vTotIBSMonoItem"": 310.0, ""vTotalCBSMonoItem"": 320.0 },
              ""gTransfCred"": { ""vIBS"": 5.5, ""vCBS"": 6.6 },
              ""gCredPresOper"": { ""vBCCredPres"": 500.0, ""cCredPres"": 3,
                ""gIBSCredPres"": { ""pCredPres"": 1.0, ""vCredPres"": 5.0, ""vCredPresCondSus"": 0.5 },
                ""gCBSCredPres"": { ""pCredPres"": 2.0, ""vCredPres"": 10.0, ""vCredPresCondSus"": 1.5 } },
              ""gCredPresIBSZFM"": { ""competApur"": ""2026-11"", ""tpCredPresIBSZFM"": 2, ""vCredPresIBSZFM"": 7.7 } } } } ] }";

        [Fact]
        public void MapeiaResultadoDaCalculadoraEVolta()
        {
            var origem = JsonConvert.DeserializeObject<ResultadoCalculoDTO>(resultado);

            var ibsCbsIs = new ResultadoCalculoMapper().Map(origem);

            // CST codes and class codes become ids. Here 200 maps to 4 and 200034 to 45.
            Assert.Equal(4, ibsCbsIs.IbsCbs.SituacaoTributaria.Id);
            Assert.Equal(4 + 2 + 5 + 34, ibsCbsIs.IbsCbs.ClasseTributaria.Id);
            Assert.Equal("200034", ibsCbsIs.IbsCbs.ClasseTributaria.Codigo);
            // The regular taxation's CST 000 and class 000001 both map to id 1.
            Assert.Equal(1, ibsCbsIs.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.IdSituacaoTributaria);
            Assert.Equal(1, ibsCbsIs.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.IdClasseTributaria);
            Assert.Equal("000", ibsCbsIs.Is.SituacaoTributaria.Cst);
            // gRed's pAliqEfet 0.04 lands in the UF group's reduction.
            Assert.Equal(0.04M, ibsCbsIs.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ReducaoDeAliquota.AliquotaEfetiva);
            // gCBS's vDevTrib 0.50 becomes the CBS devolution value.
            Assert.Equal(0.50M, ibsCbsIs.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorDevolucaoTributo);
            // gMonoDif's vIBSMonoDif 164.0 becomes the deferred monophasic IBS.
            Assert.Equal(164.0M, ibsCbsIs.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido.ValorIbs);
            // The numeric cCredPres 3 is held as the string code "3".
            Assert.Equal("3", ibsCbsIs.IbsCbs.CreditoPresumidoOperacao.Codigo);

            var volta = new ResultadoCalculoMapper().Map(ibsCbsIs);

            // Every field must survive both mappings. On failure, the message shows the
            // mapped-back JSON.
            Assert.True(JToken.DeepEquals(JToken.FromObject(origem), JToken.FromObject(volta)), JsonConvert.SerializeObject(volta));

            // Empty groups carry no codes to look up, yet mapping still yields one object.
            var foraDoCache = new ResultadoCalculoMapper().Map(new IbsCbsIsDTO { IbsCbs = new IbsCbsIsDTO.IbsCbsDTO(), Is = new IbsCbsIsDTO.IsDTO() });

            // With no class or CST, the mapped-back codes are null.
            Assert.Null(foraDoCache.objetos[0].tribCalc.IBSCBS.cClassTrib);
            Assert.Null(foraDoCache.objetos[0].tribCalc.IS.CSTIS);
        }
    }
}
