/*
 * Converts a tax calculation result between two shapes, in both directions. One shape is
 * ResultadoCalculoDTO, whose objetos list holds tribCalc groups named IBSCBS and IS. The other is
 * IbsCbsIsDTO, with IbsCbs and Is groups under descriptive property names.
 * Map(ResultadoCalculoDTO) reads only the first object and copies each nested group into its DTO
 * counterpart, resolving CST and class codes to entries of CacheLocal.SituacoesTributarias and
 * CacheLocal.ClassesTributarias. Map(IbsCbsIsDTO) builds a one-object result, turns those entries
 * back into codes and fills most empty numbers with 0. The only state either direction touches is
 * those two cache lists, which must already be populated for lookups to find anything.
 */
using DataTransfer.DTO;
using Facilities.Caches;
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Linq;
using static CaldaVo.CalculadoraIbsCbs.ResultadoCalculoDTO;

namespace CaldaVo.CalculadoraIbsCbs
{
    /// <summary>
    /// Holds no fields, so one instance can be reused and called concurrently as far as this class
    /// is concerned. The two Map overloads are chosen by argument type: ResultadoCalculoDTO goes to
    /// IbsCbsIsDTO and back. A round trip is not always lossless. A reduction group whose pRedAliq
    /// is 0 is dropped going in. Missing numbers come back as 0 going out. Codes absent from the
    /// caches become null both ways.
    /// </summary>
    public class ResultadoCalculoMapper
    {
        /// <summary>
        /// Walks the result tree group by group, and every nested group goes through the same test:
        /// a null source group yields a null target, otherwise a new DTO is filled from its fields.
        /// Code lookups use FirstOrDefault, so a CST or cClassTrib not present in the caches gives
        /// a null SituacaoTributaria or ClasseTributaria rather than an error. A gRed group counts
        /// as absent when pRedAliq is 0. For example, pRedAliq 0 with pAliqEfet 12 gives a null
        /// ReducaoDeAliquota, and the effective rate is not carried over. gDevTrib is read with ?.,
        /// so a missing group gives a null ValorDevolucaoTributo.
        /// </summary>
        public IbsCbsIsDTO Map(ResultadoCalculoDTO source)
        {
            // Indexes objetos directly, so objetos and objetos[0].tribCalc must be non-null and
            // the list must hold at least one object, otherwise this line throws before anything
            // is built. Objects after the first are ignored, which matches the reverse Map, which
            // always writes exactly one object.
            var ibsCbs = source.objetos[0].tribCalc.IBSCBS;
            // The IS group is read separately from IBSCBS, and either may be null on its own. A
            // null IBSCBS yields a null IbsCbs, and a null IS yields a null Is, in the returned
            // DTO.
            var impostoSeletivo = source.objetos[0].tribCalc.IS;

            // Every member access below is guarded by the null test on its own group, so a missing
            // subgroup (gIBSUF, gIBSMun, gCBS, gTribRegular, gIBSCBSMono and its four subgroups,
            // gTransfCred, gCredPresOper, gCredPresIBSZFM) only leaves its branch null.
            // TributacaoRegular keeps the Id of the matched cache entry rather than the entry
            // itself, with ?. turning an unknown CSTReg or cClassTribReg into a null Id. The four
            // monophase subgroups share SubgrupoIbsCbsMonofasicoDTO; only the source field
            // suffixes (Dif, none, Ret, Reten) differ. cCredPres and tpCredPresIBSZFM are numeric
            // in the source and stored as strings via ToString.
            return new IbsCbsIsDTO
            {
                IbsCbs = ibsCbs == null ? null : new IbsCbsIsDTO.IbsCbsDTO
                {
                    ClasseTributaria = CacheLocal.ClassesTributarias.FirstOrDefault(c => c.Codigo == ibsCbs.cClassTrib),
                    SituacaoTributaria = CacheLocal.SituacoesTributarias.FirstOrDefault(s => s.Cst == ibsCbs.CST),
                    IbsCbsRegimeGeral = ibsCbs.gIBSCBS == null ? null : new IbsCbsIsDTO.IbsCbsRegimeGeralDTO
                    {
                        IbsDaUF = ibsCbs.gIBSCBS.gIBSUF == null ? null : new IbsCbsIsDTO.GrupoDeTributoDTO
                        {
                            Aliquota = ibsCbs.gIBSCBS.gIBSUF.pIBSUF,
                            ValorTributo = ibsCbs.gIBSCBS.gIBSUF.vIBSUF,
                            Diferido = ibsCbs.gIBSCBS.gIBSUF.gDif == null ? null : new IbsCbsIsDTO.IbsCbsDiferidoDTO
                            {
                                PercDiferimento = ibsCbs.gIBSCBS.gIBSUF.gDif.pDif,
                                ValorDiferimento = ibsCbs.gIBSCBS.gIBSUF.gDif.vDif
                            },
                            ReducaoDeAliquota = ibsCbs.gIBSCBS.gIBSUF.gRed == null || ibsCbs.gIBSCBS.gIBSUF.gRed.pRedAliq == 0 ? null : new IbsCbsIsDTO.IbsCbsReducaoDeAliquotaDTO
                            {
                                AliquotaEfetiva = ibsCbs.gIBSCBS.gIBSUF.gRed.pAliqEfet,
                                PercReducaoAliquota = ibsCbs.gIBSCBS.gIBSUF.gRed.pRedAliq
                            },
                            ValorDevolucaoTributo = ibsCbs.gIBSCBS.gIBSUF.gDevTrib?.vDevTrib
                        },
                        IbsDoMunicipio = ibsCbs.gIBSCBS.gIBSMun == null ? null : new IbsCbsIsDTO.GrupoDeTributoDTO
                        {
                            Aliquota = ibsCbs.gIBSCBS.gIBSMun.pIBSMun,
                            ValorTributo = ibsCbs.gIBSCBS.gIBSMun.vIBSMun,
                            Diferido = ibsCbs.gIBSCBS.gIBSMun.gDif == null ? null : new IbsCbsIsDTO.IbsCbsDiferidoDTO
                            {
                                PercDiferimento = ibsCbs.gIBSCBS.gIBSMun.gDif.pDif,
                                ValorDiferimento = ibsCbs.gIBSCBS.gIBSMun.gDif.vDif
                            },
                            ReducaoDeAliquota = ibsCbs.gIBSCBS.gIBSMun.gRed == null || ibsCbs.gIBSCBS.gIBSMun.gRed.pRedAliq == 0 ? null : new IbsCbsIsDTO.IbsCbsReducaoDeAliquotaDTO
                            {
                                AliquotaEfetiva = ibsCbs.gIBSCBS.gIBSMun.gRed.pAliqEfet,
                                PercReducaoAliquota = ibsCbs.gIBSCBS.gIBSMun.gRed.pRedAliq
                            },
                            ValorDevolucaoTributo = ibsCbs.gIBSCBS.gIBSMun.gDevTrib?.vDevTrib
                        },
                        ValorIbs = ibsCbs.gIBSCBS.vIBS,
                        Cbs = ibsCbs.gIBSCBS.gCBS == null ? null : new IbsCbsIsDTO.GrupoDeTributoDTO
                        {
                            ReducaoDeAliquota = ibsCbs.gIBSCBS.gCBS.gRed == null || ibsCbs.gIBSCBS.gCBS.gRed.pRedAliq == 0 ? null : new IbsCbsIsDTO.IbsCbsReducaoDeAliquotaDTO
                            {
                                AliquotaEfetiva = ibsCbs.gIBSCBS.gCBS.gRed.pAliqEfet,
                                PercReducaoAliquota = ibsCbs.gIBSCBS.gCBS.gRed.pRedAliq
                            },
                            Aliquota = ibsCbs.gIBSCBS.gCBS.pCBS,
                            Diferido = ibsCbs.gIBSCBS.gCBS.gDif == null ? null : new IbsCbsIsDTO.IbsCbsDiferidoDTO
                            {
                                PercDiferimento = ibsCbs.gIBSCBS.gCBS.gDif.pDif,
                                ValorDiferimento = ibsCbs.gIBSCBS.gCBS.gDif.vDif
                            },
                            ValorDevolucaoTributo = ibsCbs.gIBSCBS.gCBS.gDevTrib?.vDevTrib,
                            ValorTributo = ibsCbs.gIBSCBS.gCBS.vCBS
                        },
                        ValorBcIbsCbs = ibsCbs.gIBSCBS.vBC,
                        TributacaoRegular = ibsCbs.gIBSCBS.gTribRegular == null ? null : new IbsCbsIsDTO.IbsCbsTributacaoRegularDTO
                        {
                            IdSituacaoTributaria = CacheLocal.SituacoesTributarias.FirstOrDefault(s => s.Cst == ibsCbs.gIBSCBS.gTribRegular.CSTReg)?.Id,
                            IdClasseTributaria = CacheLocal.ClassesTributarias.FirstOrDefault(c => c.Codigo == ibsCbs.gIBSCBS.gTribRegular.cClassTribReg)?.Id,
                            AliquotaIbsUf = ibsCbs.gIBSCBS.gTribRegular.pAliqEfetRegIBSUF,
                            ValorIbsUf = ibsCbs.gIBSCBS.gTribRegular.vTribRegIBSUF,
                            AliquotaIbsMunicipio = ibsCbs.gIBSCBS.gTribRegular.pAliqEfetRegIBSMun,
                            ValorIbsMunicipio = ibsCbs.gIBSCBS.gTribRegular.vTribRegIBSMun,
                            AliquotaCbs = ibsCbs.gIBSCBS.gTribRegular.pAliqEfetRegCBS,
                            ValorCbs = ibsCbs.gIBSCBS.gTribRegular.vTribRegCBS
                        }
                    },
                    IbsCbsMonofasico = ibsCbs.gIBSCBSMono == null ? null : new IbsCbsIsDTO.IbsCbsMonofasicoDTO
                    {
                        TotalIbsMonofasico = ibsCbs.gIBSCBSMono.vTotIBSMonoItem,
                        TotalCbsMonofasico = ibsCbs.gIBSCBSMono.vTotalCBSMonoItem,
                        IbsCbsMonofasicoDiferido = ibsCbs.gIBSCBSMono.gMonoDif == null ? null : new IbsCbsIsDTO.SubgrupoIbsCbsMonofasicoDTO
                        {
                            ValorIbs = ibsCbs.gIBSCBSMono.gMonoDif.vIBSMonoDif,
                            ValorCbs = ibsCbs.gIBSCBSMono.gMonoDif.vCBSMonoDif,
                            AliquotaCbs = ibsCbs.gIBSCBSMono.gMonoDif.adRemCBSDif,
                            AliquotaIbs = ibsCbs.gIBSCBSMono.gMonoDif.adRemIBSDif,
                            QuantidadeTributada = ibsCbs.gIBSCBSMono.gMonoDif.qBCMonoDif
                        },
                        IbsCbsMonofasicoPadrao = ibsCbs.gIBSCBSMono.gMonoPadrao == null ? null : new IbsCbsIsDTO.SubgrupoIbsCbsMonofasicoDTO
                        {
                            ValorIbs = ibsCbs.gIBSCBSMono.gMonoPadrao.vIBSMono,
                            ValorCbs = ibsCbs.gIBSCBSMono.gMonoPadrao.vCBSMono,
                            AliquotaCbs = ibsCbs.gIBSCBSMono.gMonoPadrao.adRemCBS,
                            AliquotaIbs = ibsCbs.gIBSCBSMono.gMonoPadrao.adRemIBS,
                            QuantidadeTributada = ibsCbs.gIBSCBSMono.gMonoPadrao.qBCMono
                        },
                        IbsCbsMonofasicoRetidoAnteriormente = ibsCbs.gIBSCBSMono.gMonoRet == null ? null : new IbsCbsIsDTO.SubgrupoIbsCbsMonofasicoDTO
                        {
                            ValorIbs = ibsCbs.gIBSCBSMono.gMonoRet.vIBSMonoRet,
                            ValorCbs = ibsCbs.gIBSCBSMono.gMonoRet.vCBSMonoRet,
                            AliquotaCbs = ibsCbs.gIBSCBSMono.gMonoRet.adRemCBSRet,
                            AliquotaIbs = ibsCbs.gIBSCBSMono.gMonoRet.adRemIBSRet,
                            QuantidadeTributada = ibsCbs.gIBSCBSMono.gMonoRet.qBCMonoRet
                        },
                        IbsCbsMonofasicoSujeitoARetencao = ibsCbs.gIBSCBSMono.gMonoReten == null ? null : new IbsCbsIsDTO.SubgrupoIbsCbsMonofasicoDTO
                        {
                            ValorIbs = ibsCbs.gIBSCBSMono.gMonoReten.vIBSMonoReten,
                            ValorCbs = ibsCbs.gIBSCBSMono.gMonoReten.vCBSMonoReten,
                            AliquotaCbs = ibsCbs.gIBSCBSMono.gMonoReten.adRemCBSReten,
                            AliquotaIbs = ibsCbs.gIBSCBSMono.gMonoReten.adRemIBSReten,
                            QuantidadeTributada = ibsCbs.gIBSCBSMono.gMonoReten.qBCMonoReten
                        }
                    },
                    TransferenciaDeCredito = ibsCbs.gTransfCred == null ? null : new IbsCbsIsDTO.TransferenciaDeCreditoDTO
                    {
                        ValorIbs = ibsCbs.gTransfCred.vIBS,
                        ValorCbs = ibsCbs.gTransfCred.vCBS
                    },
                    CreditoPresumidoOperacao = ibsCbs.gCredPresOper == null ? null : new IbsCbsIsDTO.CreditoPresumidoOperacaoDTO
                    {
                        Codigo = ibsCbs.gCredPresOper.cCredPres.ToString(),
                        ValorBaseDeCalculo = ibsCbs.gCredPresOper.vBCCredPres,
                        CreditoPresumidoIbs = ibsCbs.gCredPresOper.gIBSCredPres == null ? null : new IbsCbsIsDTO.CreditoPresumidoDTO
                        {
                            ValorCredito = ibsCbs.gCredPresOper.gIBSCredPres.vCredPres,
                            ValorCreditoCondicaoSuspensiva = ibsCbs.gCredPresOper.gIBSCredPres.vCredPresCondSus,
                            PercentagemCredito = ibsCbs.gCredPresOper.gIBSCredPres.pCredPres
                        },
                        CreditoPresumidoCbs = ibsCbs.gCredPresOper.gCBSCredPres == null ? null : new IbsCbsIsDTO.CreditoPresumidoDTO
                        {
                            ValorCredito = ibsCbs.gCredPresOper.gCBSCredPres.vCredPres,
                            ValorCreditoCondicaoSuspensiva = ibsCbs.gCredPresOper.gCBSCredPres.vCredPresCondSus,
                            PercentagemCredito = ibsCbs.gCredPresOper.gCBSCredPres.pCredPres
                        }
                    },
                    CreditoPresumidoIbsZfm = ibsCbs.gCredPresIBSZFM == null ? null : new IbsCbsIsDTO.CreditoPresumidoIbsZfmDTO
                    {
                        CompetenciaApuracao = ibsCbs.gCredPresIBSZFM.competApur,
                        Tipo = ibsCbs.gCredPresIBSZFM.tpCredPresIBSZFM.ToString(),
                        Valor = ibsCbs.gCredPresIBSZFM.vCredPresIBSZFM
                    }
                },
                Is = impostoSeletivo == null ? null : new IbsCbsIsDTO.IsDTO
                {
                    SituacaoTributaria = CacheLocal.SituacoesTributarias.FirstOrDefault(s => s.Cst == impostoSeletivo.CSTIS),
                    ClasseTributaria = CacheLocal.ClassesTributarias.FirstOrDefault(c => c.Codigo == impostoSeletivo.cClassTribIS),
                    QuantidadeTributavelIs = impostoSeletivo.qTrib,
                    UTribIs = impostoSeletivo.uTrib,
                    ValorBcIs = impostoSeletivo.vBCIS,
                    AliquotaIs = impostoSeletivo.pIS,
                    AliquotaIsEspecifica = impostoSeletivo.pISEspec,
                    ValorIs = impostoSeletivo.vIS
                }
            };
        }

        public ResultadoCalculoDTO Map(IbsCbsIsDTO source)
        {
            // The response starts empty, and its objetos is assigned only after the single object
            // has been fully built.
            var response = new ResultadoCalculoDTO();
            // Collects the objects for the response; only one is ever added, since IbsCbsIsDTO
            // describes a single calculated item.
            var listaObjetos = new List<ObjetoDTO>();

            // nObj is fixed at 1 because there is exactly one object. The other Map reads
            // objetos[0], so a result produced here maps back through that overload.
            listaObjetos.Add(new ObjetoDTO
            {
                nObj = 1,
                tribCalc = new ObjetoDTO.TribCalcDTO
                {
                    IS = source.Is == null ? null : new ObjetoDTO.ISDTO
                    {
                        CSTIS = source.Is.SituacaoTributaria?.Cst,
                        cClassTribIS = source.Is.ClasseTributaria?.Codigo,
                        qTrib = source.Is.QuantidadeTributavelIs ?? 0,
                        uTrib = source.Is.UTribIs,
                        vBCIS = source.Is.ValorBcIs ?? 0,
                        pIS = source.Is.AliquotaIs ?? 0,
                        pISEspec = source.Is.AliquotaIsEspecifica ?? 0,
                        vIS = source.Is.ValorIs ?? 0
                    },
                    IBSCBS = source.IbsCbs == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO
                    {
                        CST = source.IbsCbs.SituacaoTributaria?.Cst,
                        cClassTrib = source.IbsCbs.ClasseTributaria?.Codigo,
                        gIBSCBS = source.IbsCbs.IbsCbsRegimeGeral == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO
                        {
                            gIBSUF = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gIBSUFDTO
                            {
                                pIBSUF = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.Aliquota,
                                vIBSUF = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ValorTributo ?? 0,
                                gDif = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.Diferido == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gDifDTO
                                {
                                    pDif = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.Diferido.PercDiferimento,
                                    vDif = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.Diferido.ValorDiferimento
                                },
                                gRed = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ReducaoDeAliquota == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gRedDTO
                                {
                                    pRedAliq = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ReducaoDeAliquota.PercReducaoAliquota,
                                    pAliqEfet = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ReducaoDeAliquota.AliquotaEfetiva
                                },
                                gDevTrib = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ValorDevolucaoTributo == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gDevTribDTO
                                {
                                    vDevTrib = source.IbsCbs.IbsCbsRegimeGeral.IbsDaUF.ValorDevolucaoTributo ?? 0
                                }
                            },
                            gIBSMun = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio == null ?  null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gIBSMunDTO
                            {
                                pIBSMun = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.Aliquota,
                                vIBSMun = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.ValorTributo ?? 0,
                                gDif = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.Diferido == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gDifDTO
                                {
                                    pDif = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.Diferido.PercDiferimento,
                                    vDif = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.Diferido.ValorDiferimento
                                },
                                gRed = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.ReducaoDeAliquota == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gRedDTO
                                {
                                    pRedAliq = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.ReducaoDeAliquota.PercReducaoAliquota,
                                    pAliqEfet = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.ReducaoDeAliquota.AliquotaEfetiva
                                },
                                gDevTrib = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.ValorDevolucaoTributo == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gDevTribDTO
                                {
                                    vDevTrib = source.IbsCbs.IbsCbsRegimeGeral.IbsDoMunicipio.ValorDevolucaoTributo ?? 0
                                }
                            },
                            vIBS = source.IbsCbs.IbsCbsRegimeGeral.ValorIbs ?? 0,
                            gCBS = source.IbsCbs.IbsCbsRegimeGeral.Cbs == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gCBSDTO
                            {
                                pCBS = source.IbsCbs.IbsCbsRegimeGeral.Cbs.Aliquota,
                                gDif = source.IbsCbs.IbsCbsRegimeGeral.Cbs.Diferido == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gDifDTO
                                {
                                    pDif = source.IbsCbs.IbsCbsRegimeGeral.Cbs.Diferido.PercDiferimento,
                                    vDif = source.IbsCbs.IbsCbsRegimeGeral.Cbs.Diferido.ValorDiferimento
                                },
                                gRed = source.IbsCbs.IbsCbsRegimeGeral.Cbs.ReducaoDeAliquota == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gRedDTO
                                {
                                    pRedAliq = source.IbsCbs.IbsCbsRegimeGeral.Cbs.ReducaoDeAliquota.PercReducaoAliquota,
                                    pAliqEfet = source.IbsCbs.IbsCbsRegimeGeral.Cbs.ReducaoDeAliquota.AliquotaEfetiva
                                },
                                gDevTrib = source.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorDevolucaoTributo == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gDevTribDTO
                                {
                                    vDevTrib = source.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorDevolucaoTributo ?? 0
                                },
                                vCBS = source.IbsCbs.IbsCbsRegimeGeral.Cbs.ValorTributo ?? 0
                            },
                            vBC = source.IbsCbs.IbsCbsRegimeGeral.ValorBcIbsCbs,
                            gTribRegular = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO.gTribRegularDTO
                            {
                                CSTReg = CacheLocal.SituacoesTributarias.FirstOrDefault(s=> s.Id == source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.IdSituacaoTributaria)?.Cst,
                                cClassTribReg = CacheLocal.ClassesTributarias.FirstOrDefault(s => s.Id == source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.IdClasseTributaria)?.Codigo,
                                pAliqEfetRegIBSUF = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.AliquotaIbsUf ?? 0,
                                pAliqEfetRegIBSMun = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.AliquotaIbsMunicipio ?? 0,
                                pAliqEfetRegCBS = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.AliquotaCbs ?? 0,
                                vTribRegIBSUF = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.ValorIbsUf ?? 0,
                                vTribRegIBSMun = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.ValorIbsMunicipio ?? 0,
                                vTribRegCBS = source.IbsCbs.IbsCbsRegimeGeral.TributacaoRegular.ValorCbs ?? 0
                            }
                        },
                        gIBSCBSMono = source.IbsCbs.IbsCbsMonofasico == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSMonoDTO
                        {
                            vTotIBSMonoItem = source.IbsCbs.IbsCbsMonofasico.TotalIbsMonofasico,
                            vTotalCBSMonoItem = source.IbsCbs.IbsCbsMonofasico.TotalCbsMonofasico,
                            gMonoDif = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSMonoDTO.gMonoDifDTO
                            {
                                adRemIBSDif = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido.AliquotaIbs ?? 0,
                                adRemCBSDif = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido.AliquotaCbs ?? 0,
                                qBCMonoDif = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido.QuantidadeTributada ?? 0,
                                vIBSMonoDif = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido.ValorIbs ?? 0,
                                vCBSMonoDif = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoDiferido.ValorCbs ?? 0
                            },
                            gMonoPadrao = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoPadrao  == null ?  null :  new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSMonoDTO.gMonoPadraoDTO
                            {
                                adRemIBS = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoPadrao.AliquotaIbs ?? 0,
                                adRemCBS = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoPadrao.AliquotaCbs ?? 0,
                                qBCMono = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoPadrao.QuantidadeTributada ?? 0,
                                vIBSMono = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoPadrao.ValorIbs ?? 0,
                                vCBSMono = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoPadrao.ValorCbs ?? 0
                            },
                            gMonoRet = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoRetidoAnteriormente == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSMonoDTO.gMonoRetDTO
                            {
                                adRemIBSRet = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoRetidoAnteriormente.AliquotaIbs ?? 0,
                                adRemCBSRet = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoRetidoAnteriormente.AliquotaCbs ?? 0,
                                qBCMonoRet = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoRetidoAnteriormente.QuantidadeTributada ?? 0,
                                vIBSMonoRet = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoRetidoAnteriormente.ValorIbs ?? 0,
                                vCBSMonoRet = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoRetidoAnteriormente.ValorCbs ?? 0
                            },
                            gMonoReten = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoSujeitoARetencao == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSMonoDTO.gMonoRetenDTO
                            {
                                adRemIBSReten = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoSujeitoARetencao.AliquotaIbs ?? 0,
                                adRemCBSReten = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoSujeitoARetencao.AliquotaCbs ?? 0,
                                qBCMonoReten = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoSujeitoARetencao.QuantidadeTributada ?? 0,
                                vIBSMonoReten = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoSujeitoARetencao.ValorIbs ?? 0,
                                vCBSMonoReten = source.IbsCbs.IbsCbsMonofasico.IbsCbsMonofasicoSujeitoARetencao.ValorCbs ?? 0
                            }
                        },
                        gTransfCred = source.IbsCbs.TransferenciaDeCredito == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gTransfCredDTO
                        {
                            vIBS = source.IbsCbs.TransferenciaDeCredito.ValorIbs,
                            vCBS = source.IbsCbs.TransferenciaDeCredito.ValorCbs
                        },
                        gCredPresOper = source.IbsCbs.CreditoPresumidoOperacao == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gCredPresOperDTO
                        {
                            cCredPres = source.IbsCbs.CreditoPresumidoOperacao.Codigo.ToInt(),
                            vBCCredPres = source.IbsCbs.CreditoPresumidoOperacao.ValorBaseDeCalculo,
                            gIBSCredPres = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoIbs == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gCredPresOperDTO.gIBSCredPresDTO
                            {
                                pCredPres = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoIbs.PercentagemCredito ?? 0,
                                vCredPres = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoIbs.ValorCredito ?? 0,
                                vCredPresCondSus = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoIbs.ValorCreditoCondicaoSuspensiva ?? 0
                            },
                            gCBSCredPres = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoCbs == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gCredPresOperDTO.gCBSCredPresDTO
                            {
                                pCredPres = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoCbs.PercentagemCredito ?? 0,
                                vCredPres = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoCbs.ValorCredito ?? 0,
                                vCredPresCondSus = source.IbsCbs.CreditoPresumidoOperacao.CreditoPresumidoCbs.ValorCreditoCondicaoSuspensiva ?? 0
                            }
                        },
                        gCredPresIBSZFM = source.IbsCbs.CreditoPresumidoIbsZfm == null ? null : new ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gCredPresIBSZFMDTO
                        {
                            competApur = source.IbsCbs.CreditoPresumidoIbsZfm.CompetenciaApuracao,
                            tpCredPresIBSZFM = source.IbsCbs.CreditoPresumidoIbsZfm.Tipo.ToInt(),
                            vCredPresIBSZFM = source.IbsCbs.CreditoPresumidoIbsZfm.Valor
                        }
                    },
                }
            });

            // Attaching the list here gives the response a non-empty objetos, which is what the
            // indexing in the first Map requires.
            response.objetos = listaObjetos;
            // The returned result owns all of its nested objects, which are newly created here.
            return response;
        }
    }
}
