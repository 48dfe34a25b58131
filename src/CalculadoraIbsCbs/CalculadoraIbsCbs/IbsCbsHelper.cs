/*
 * Computes IBS and CBS tax values for one item by calling a remote calculator over REST, and
 * recomputes closing amounts locally. Each GeraTributos overload checks its inputs, gets the
 * taxable base from the base-calculation endpoint, posts a single-item request to the
 * general-regime endpoint and maps the reply into an IbsCbsIsDTO. Missing inputs yield null
 * without any remote call, while an unsuccessful response throws an Exception carrying the error's
 * detail text. CalculaFechamento mutates an existing regime-general DTO in place, applying
 * calculaGrupo to each tax group and summing the IBS parts.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Infra.TypeExtension;
using Newtonsoft.Json;

namespace CaldaVo.CalculadoraIbsCbs
{
    public class IbsCbsHelper
    {
        /// <summary>
        /// On failure the response body is read as ErroCalculoDTO instead, and its detail becomes
        /// the exception message; on success only baseCalculo is returned.
        /// </summary>
        public static decimal CalculaBaseDeCalculo(ParametrosBaseDeCalculoIbsCbsDTO parametros)
        {
            var response = CalculadoraRestClient.Post("calculadora/base-calculo/cbs-ibs-mercadorias", JsonConvert.SerializeObject(parametros));
            if (!response.IsSucesso)
            {
                throw new Exception(JsonConvert.DeserializeObject<ErroCalculoDTO>(response.Dados).detail);
            }

            var resultadoBaseDeCalculo = JsonConvert.DeserializeObject<ResultadoBaseDeCalculoDTO>(response.Dados);

            return resultadoBaseDeCalculo.baseCalculo;
        }

        /// <summary>
        /// Goods overload: it returns null if the IBGE code, the operation's IBS/CBS parameters or
        /// the stock item is absent.
        /// </summary>
        public static IbsCbsIsDTO GeraTributos(ParametrosBaseDeCalculoIbsCbsDTO parametrosBaseDeCalculo, string codigoIbge, string siglaUF, decimal quantidade, string unidadeDeMedida, NaturezaDeOperacaoDTO naturezaDaOperacao, ItemDeEstoqueDTO itemDeEstoque)
        {

            if (codigoIbge == null)
            {
                return null;
            }

            if (naturezaDaOperacao?.ParametrosIbsCbs == null)
            {
                return null;
            }

            if (itemDeEstoque == null)
            {
                return null;
            }

            // The lookup by item id and group is tried first; when it finds nothing, it is retried
            // with both keys null.
            var parametroIbsCbs = naturezaDaOperacao.ObtemParametroIbsCbs(itemDeEstoque.Id, itemDeEstoque.IdGrupo);

            if (parametroIbsCbs == null)
            {
                parametroIbsCbs = naturezaDaOperacao.ObtemParametroIbsCbs(null, null);
            }

            // Both CST and tax classification are required for the request item, so lacking either
            // ends the method before any remote call.
            if (parametroIbsCbs?.SituacaoTributaria == null || parametroIbsCbs.ClasseTributaria == null)
            {
                return null;
            }

            // The base comes from a separate request, so each item costs two remote calls, and a
            // failure here propagates before the main request is built.
            decimal baseDeCalculo = CalculaBaseDeCalculo(parametrosBaseDeCalculo);

            // The request always holds exactly one item numbered 1, gets a fresh GUID as id and
            // uses the local time with its UTC offset as emission time.
            var parametros = new ParametrosCalculoDTO
            {
                municipio = codigoIbge.ToInt(),
                dataHoraEmissao = $"{DateTime.Now:yyyy-MM-dd'T'HH:mm:sszzz}",
                uf = siglaUF,
                id = Guid.NewGuid().ToString(),
                versao = "1",
                itens = new List<ParametrosCalculoDTO.ItemDTO>
                {
                    new ParametrosCalculoDTO.ItemDTO()
                    {
                        unidade = unidadeDeMedida,
                        baseCalculo = baseDeCalculo,
                        quantidade = quantidade,
                        ncm = itemDeEstoque.CodigoNcm,
                        numero = 1,
                        cst = parametroIbsCbs.SituacaoTributaria.Cst,
                        cClassTrib = parametroIbsCbs.ClasseTributaria.Codigo

                    }
                }
            };

            var response = CalculadoraRestClient.Post("calculadora/regime-geral", JsonConvert.SerializeObject(parametros));
            if (!response.IsSucesso)
            {
                throw new Exception(JsonConvert.DeserializeObject<ErroCalculoDTO>(response.Dados).detail);
            }

            var resultado = JsonConvert.DeserializeObject<ResultadoCalculoDTO>(response.Dados);

            // A new mapper is created on every call.
            return new ResultadoCalculoMapper().Map(resultado);
        }

        /// <summary>
        /// Service overload: it needs the ISS service with CST, classification and NBS code, and
        /// does no per-item parameter lookup.
        /// </summary>
        public static IbsCbsIsDTO GeraTributos(ParametrosBaseDeCalculoIbsCbsDTO parametrosBaseDeCalculo, string codigoIbge, string siglaUF, ServicoISSDTO servicoIss)
        {

            if (codigoIbge == null)
            {
                return null;
            }

            if (servicoIss == null)
            {
                return null;
            }

            if (servicoIss.SituacaoTributaria == null || servicoIss.ClasseTributaria == null || servicoIss.ServicoNbs == null)
            {
                return null;
            }

            decimal baseDeCalculo = CalculaBaseDeCalculo(parametrosBaseDeCalculo);

            ParametrosCalculoDTO parametros = new ParametrosCalculoDTO
            {
                municipio = codigoIbge.ToInt(),
                dataHoraEmissao = $"{DateTime.Now:yyyy-MM-dd'T'HH:mm:sszzz}",
                uf = siglaUF,
                id = Guid.NewGuid().ToString(),
                versao = "1",
                itens = new List<ParametrosCalculoDTO.ItemDTO>
                {
                    new ParametrosCalculoDTO.ItemDTO
                    {
                        // Services send no unit or NCM and a zero quantity; the NBS code is passed
                        // through RemoveNonNumericChars.
                        unidade = null,
                        baseCalculo = baseDeCalculo,
                        quantidade = 0,
                        ncm = null,
                        nbs = servicoIss.ServicoNbs?.Codigo?.RemoveNonNumericChars(),
                        numero = 1,
                        cst = servicoIss.SituacaoTributaria.Cst,
                        cClassTrib = servicoIss.ClasseTributaria.Codigo

                    },
                }
            };

            var response = CalculadoraRestClient.Post("calculadora/regime-geral", JsonConvert.SerializeObject(parametros));

            if (!response.IsSucesso)
            {
                throw new Exception(JsonConvert.DeserializeObject<ErroCalculoDTO>(response.Dados).detail);
            }

            var resultado = JsonConvert.DeserializeObject<ResultadoCalculoDTO>(response.Dados);

            return new ResultadoCalculoMapper().Map(resultado);
        }

        /// <summary>
        /// Exceptions are discarded, so groups computed before a failure keep their new values.
        /// </summary>
        public static void CalculaFechamento(IbsCbsIsDTO.IbsCbsRegimeGeralDTO ibsCbsRegimeGeral)
        {
            try
            {
                if (ibsCbsRegimeGeral == null)
                {
                    return;
                }

                calculaGrupo(ibsCbsRegimeGeral.ValorBcIbsCbs, ibsCbsRegimeGeral.IbsDaUF);
                calculaGrupo(ibsCbsRegimeGeral.ValorBcIbsCbs, ibsCbsRegimeGeral.IbsDoMunicipio);
                calculaGrupo(ibsCbsRegimeGeral.ValorBcIbsCbs, ibsCbsRegimeGeral.Cbs);
                // If either IBS group is null, this sum throws, the catch swallows it and ValorIbs
                // keeps its old value.
                ibsCbsRegimeGeral.ValorIbs = ibsCbsRegimeGeral.IbsDaUF.ValorTributo + ibsCbsRegimeGeral.IbsDoMunicipio.ValorTributo;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Computes one group's tax in place; a null group is skipped.
        /// </summary>
        private static void calculaGrupo(decimal valorBC, IbsCbsIsDTO.GrupoDeTributoDTO grupo)
        {
            try
            {
                if (grupo == null)
                {
                    return;
                }

                // Example: base 1000 at 17.5% gives 175.00.
                grupo.ValorTributo = Math.Round(valorBC * (grupo.Aliquota / 100M), 2);

                if (grupo.ReducaoDeAliquota != null)
                {
                    // With a reduction the effective rate replaces the nominal one: rate 10
                    // reduced by 40% gives 6, so base 1000 yields 60.00.
                    grupo.ReducaoDeAliquota.AliquotaEfetiva = grupo.Aliquota - ((grupo.Aliquota * grupo.ReducaoDeAliquota.PercReducaoAliquota) / 100M);
                    grupo.ValorTributo = Math.Round(valorBC * grupo.ReducaoDeAliquota.AliquotaEfetiva / 100M, 2);

                }

                if (grupo.Diferido != null)
                {
                    // Deferral is taken from the value already computed: 50% of 60.00 defers
                    // 30.00, leaving 30.00.
                    grupo.Diferido.ValorDiferimento = Math.Round(grupo.ValorTributo.Value * (grupo.Diferido.PercDiferimento / 100M), 2);
                    grupo.ValorTributo -= grupo.Diferido.ValorDiferimento;
                }

                // Any returned tax amount is subtracted last, with null counted as zero.
                grupo.ValorTributo -= grupo.ValorDevolucaoTributo ?? 0M;
            }
            catch
            {
            }
        }
    }
}
