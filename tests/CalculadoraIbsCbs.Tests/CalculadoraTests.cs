/*
 * Runs IbsCbsHelper and CalculadoraRestClient against the CalculadoraConsumo server, which
 * IClassFixture starts once before this class's tests. Each expected value comes from that
 * server's answer: the base of calculation, the rates with their reductions, or its error text
 * passed through as the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaldaVo.CalculadoraIbsCbs;
using DataTransfer.DTO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalculadoraIbsCbs.Tests
{
    public class CalculadoraTests : IClassFixture<CalculadoraFixture>
    {
        /// <summary>
        /// Only the supply value is set, so the server's base of calculation is 1000.
        /// </summary>
        private static readonly ParametrosBaseDeCalculoIbsCbsDTO valores = new ParametrosBaseDeCalculoIbsCbsDTO { valorFornecimento = 1000M };

        /// <summary>
        /// A general parameter (CST 000, class 000001) plus one for stock item 1 with the given CST
        /// and class. By NaturezaDeOperacaoDTOTests, an item's own parameter wins over the general
        /// one.
        /// </summary>
        private static NaturezaDeOperacaoDTO natureza(string cstDoItem, string classeDoItem)
        {
            return new NaturezaDeOperacaoDTO
            {
                ParametrosIbsCbs = new List<ParametroIbsCbsDTO>
                {
                    new ParametroIbsCbsDTO { SituacaoTributaria = new SituacaoTributariaDTO { Cst = "000" }, ClasseTributaria = new ClasseTributariaDTO { Codigo = "000001" } },
                    new ParametroIbsCbsDTO { IdItemDeEstoque = 1, SituacaoTributaria = new SituacaoTributariaDTO { Cst = cstDoItem }, ClasseTributaria = new ClasseTributariaDTO { Codigo = classeDoItem } }
                }
            };
        }

        [Fact]
        public void CalculaBaseComAcrescimosEExclusoes()
        {
            var parametros = new ParametrosBaseDeCalculoIbsCbsDTO
            {
                valorFornecimento = 1000M, ajusteValorOperacao = 10M, juros = 5M, multas = 2M, acrescimos = 3M, encargos = 4M,
                descontosCondicionais = 20M, fretePorDentro = 30M, outrosTributos = 6M, impostoSeletivo = 7M, demaisImportancias = 8M,
                icms = 180M, iss = 50M, pis = 16.5M, cofins = 76M
            };

            // Additions 1000+10+5+2+3+4+20+30+6+7+8 = 1095, less 180+50+16.5+76 = 322.5, give
            // 772.5. Conditional discounts are added, as the server does.
            Assert.Equal(772.5M, IbsCbsHelper.CalculaBaseDeCalculo(parametros));
            // The expected message is the server's text for a missing request.
            Assert.Equal("Os valores da operação são obrigatórios.", Assert.Throws<Exception>(() => IbsCbsHelper.CalculaBaseDeCalculo(null)).Message);
        }

        [Fact]
        public void GeraTributosDeUmaMercadoria()
        {
            // Item 1 has its own parameter, so CST 200 and class 200034 are used.
            var comParametroProprio = IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 2M, "UN", natureza("200", "200034"), new ItemDeEstoqueDTO { Id = 1, CodigoNcm = "10063021" });

            Assert.Equal(4, comParametroProprio.IbsCbs.SituacaoTributaria.Id);
            // The same ids that ResultadoCalculoMapperTests expects for CST 200 and class 200034.
            Assert.Equal(45, comParametroProprio.IbsCbs.ClasseTributaria.Id);
            Assert.Equal(1000M, comParametroProprio.IbsCbs.IbsCbsRegimeGeral.ValorBcIbsCbs);
            Assert.Equal(60M, comParametroProprio.IbsCbs.IbsCbsRegimeGeral.Cbs.ReducaoDeAliquota.PercReducaoAliquota);
            // 200034 reduces the 0.9 CBS rate by 60% to 0.36, and 1000 × 0.36 / 100 = 3.60.
            Assert.Equal(3.60M, comParametroProprio.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorTributo);
            // The UF's 0.1 reduced by 60% is 0.04, giving 0.40. The municipal rate is 0.
            Assert.Equal(0.40M, comParametroProprio.IbsCbs.IbsCbsRegimeGeral.ValorIbs);

            // Item 2 has no parameter of its own, and group 5 has none, so the general class
            // 000001 applies with no reduction: CBS 9.00 and UF IBS 1.00.
            var comParametroGeral = IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 2M, "UN", natureza("200", "200034"), new ItemDeEstoqueDTO { Id = 2, IdGrupo = 5, CodigoNcm = "84713012" });

            Assert.Equal("000001", comParametroGeral.IbsCbs.ClasseTributaria.Codigo);
            Assert.Null(comParametroGeral.IbsCbs.IbsCbsRegimeGeral.Cbs.ReducaoDeAliquota);
            Assert.Equal(9.00M, comParametroGeral.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorTributo);
            Assert.Equal(1.00M, comParametroGeral.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ValorTributo);

            // A nature with no parameters yields null instead of taxes.
            Assert.Null(IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 2M, "UN", new NaturezaDeOperacaoDTO(), new ItemDeEstoqueDTO { Id = 1 }));

            // The server rejects a class whose first three digits differ from the CST with 422,
            // and its text becomes the exception message.
            var erro = Assert.Throws<Exception>(() => IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 2M, "UN", natureza("000", "200034"), new ItemDeEstoqueDTO { Id = 1 }));
            Assert.Equal("A classificação tributária 200034 não pertence ao CST 000.", erro.Message);
        }

        [Fact]
        public void GeraTributosDeUmServicoComCodigoNbsSoDeDigitos()
        {
            // The dotted NBS code would fail the server's digits-only check, so this test passes
            // only if the helper sends the code with digits alone.
            var servico = new ServicoISSDTO
            {
                SituacaoTributaria = new SituacaoTributariaDTO { Cst = "200" },
                ClasseTributaria = new ClasseTributariaDTO { Codigo = "200028" },
                ServicoNbs = new ServicoNbsDTO { Codigo = "1.2201.10.00" }
            };

            var resultado = IbsCbsHelper.GeraTributos(valores, "3550308", "SP", servico);

            Assert.Equal("200028", resultado.IbsCbs.ClasseTributaria.Codigo);
            // 200028 also has a 60% reduction, so the UF rate is 0.04 and CBS is 3.60.
            Assert.Equal(0.04M, resultado.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ReducaoDeAliquota.AliquotaEfetiva);
            Assert.Equal(3.60M, resultado.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorTributo);
        }

        [Fact]
        public void GetComUmParametroDevolveOJson()
        {
            const string classificacoes = "calculadora/dados-abertos/classificacoes-tributarias/cbs-ibs";

            var resposta = CalculadoraRestClient.Get(null, null, classificacoes, "200");
            var respostaDoCliente = CalculadoraRestClient.GetClient(null, null, classificacoes, "410");

            Assert.True(resposta.IsSucesso);
            // The server keeps classes whose first three digits equal the CST, so 200 matches
            // 200028 and 200034, and 410 matches 410999.
            Assert.Equal(new[] { "200028", "200034" }, JArray.Parse(resposta.Dados).Select(c => (string)c["cClassTrib"]));
            Assert.Equal("410999", (string)JArray.Parse(respostaDoCliente.Dados)[0]["cClassTrib"]);
            // An unknown path comes back as IsSucesso false, not as an exception.
            Assert.False(CalculadoraRestClient.Get("calculadora/inexistente").IsSucesso);
            Assert.False(CalculadoraRestClient.GetClient(null, null, "calculadora/inexistente", "1").IsSucesso);
        }
    }
}
