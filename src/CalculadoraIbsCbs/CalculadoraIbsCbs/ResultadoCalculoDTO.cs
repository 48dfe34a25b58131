/*
 * Plain result shape with no logic: a list of ObjetoDTO entries, each holding an IS group and an
 * IBSCBS group, plus a TotalDTO with its own flatter groups. Every member is a public
 * auto-property, so an unfilled decimal reads 0 and cannot be told from a real zero, while an
 * unfilled group, list or string reads null. Several nested types share a simple name across
 * branches, such as gIBSUFDTO or gEstornoCredDTO under both ObjetoDTO and TotalDTO. These are
 * separate types, so code must qualify them by their containing class and copy values member by
 * member.
 */
using System.Collections.Generic;

namespace CaldaVo.CalculadoraIbsCbs
{
    public class ResultadoCalculoDTO
    {
        /// <summary>
        /// Null until filled; nothing here keeps it in step with total or orders entries by nObj.
        /// </summary>
        public List<ObjetoDTO> objetos { get; set; }
        public TotalDTO total { get; set; }

        /// <summary>
        /// nObj is a plain int, and nothing here checks that it is unique.
        /// </summary>
        public class ObjetoDTO
        {
            public int nObj { get; set; }
            public TribCalcDTO tribCalc { get; set; }

            /// <summary>
            /// IS and IBSCBS are independent, and either may be null.
            /// </summary>
            public class TribCalcDTO
            {
                public ISDTO IS { get; set; }
                public IBSCBSDTO IBSCBS { get; set; }
            }

            /// <summary>
            /// Decimal figures plus string codes and a free-text memoriaCalculo. No member is
            /// derived from another here, so vIS is only what the data carries.
            /// </summary>
            public class ISDTO
            {
                public string CSTIS { get; set; }
                public string cClassTribIS { get; set; }
                public decimal vBCIS { get; set; }
                public decimal pIS { get; set; }
                public decimal pISEspec { get; set; }
                public string uTrib { get; set; }
                public decimal qTrib { get; set; }
                public decimal vIS { get; set; }
                public string memoriaCalculo { get; set; }
            }

            /// <summary>
            /// Two string codes and an int indDoacao, then seven optional groups, each null when
            /// not filled.
            /// </summary>
            public class IBSCBSDTO
            {
                public string CST { get; set; }
                public string cClassTrib { get; set; }
                /// <summary>
                /// An int, so an absent value reads 0.
                /// </summary>
                public int indDoacao { get; set; }

                public gIBSCBSDTO gIBSCBS { get; set; }
                public gIBSCBSMonoDTO gIBSCBSMono { get; set; }
                public gTransfCredDTO gTransfCred { get; set; }
                public gAjusteCompetDTO gAjusteCompet { get; set; }
                public gEstornoCredDTO gEstornoCred { get; set; }
                public gCredPresOperDTO gCredPresOper { get; set; }
                public gCredPresIBSZFMDTO gCredPresIBSZFM { get; set; }

                /// <summary>
                /// gIBSUF, gIBSMun and gCBS all use the gDifDTO, gDevTribDTO and gRedDTO types
                /// declared further down in this class. A member added to one of those appears in
                /// all three groups.
                /// </summary>
                public class gIBSCBSDTO
                {
                    public decimal vBC { get; set; }

                    public gIBSUFDTO gIBSUF { get; set; }

                    /// <summary>
                    /// Distinct from TotalDTO's gIBSUFDTO, which has no p-prefixed, gRed or
                    /// memoriaCalculo members.
                    /// </summary>
                    public class gIBSUFDTO
                    {
                        public decimal pIBSUF { get; set; }
                        public gDifDTO gDif { get; set; }
                        public gDevTribDTO gDevTrib { get; set; }
                        public gRedDTO gRed { get; set; }
                        public decimal vIBSUF { get; set; }
                        public string memoriaCalculo { get; set; }
                    }

                    public gIBSMunDTO gIBSMun { get; set; }

                    public class gIBSMunDTO
                    {
                        public decimal pIBSMun { get; set; }
                        public gDifDTO gDif { get; set; }
                        public gDevTribDTO gDevTrib { get; set; }
                        public gRedDTO gRed { get; set; }
                        public decimal vIBSMun { get; set; }
                        public string memoriaCalculo { get; set; }
                    }

                    /// <summary>
                    /// Stored as received; nothing here checks it against vIBSUF or vIBSMun.
                    /// </summary>
                    public decimal vIBS { get; set; }

                    public gCBSDTO gCBS { get; set; }

                    public class gCBSDTO
                    {
                        public decimal pCBS { get; set; }
                        public gDifDTO gDif { get; set; }
                        public gDevTribDTO gDevTrib { get; set; }
                        public gRedDTO gRed { get; set; }
                        public decimal vCBS { get; set; }
                        public string memoriaCalculo { get; set; }
                    }

                    /// <summary>
                    /// One shape shared by all three gDif properties above.
                    /// </summary>
                    public class gDifDTO
                    {
                        public decimal pDif { get; set; }
                        public decimal vDif { get; set; }
                    }

                    public class gDevTribDTO
                    {
                        public decimal vDevTrib { get; set; }
                    }

                    public class gRedDTO
                    {
                        public decimal pRedAliq { get; set; }
                        public decimal pAliqEfet { get; set; }
                    }

                    public gTribRegularDTO gTribRegular { get; set; }

                    /// <summary>
                    /// Two string codes followed by three decimal pairs for IBSUF, IBSMun and CBS,
                    /// in that order, each pair a p-prefixed then a v-prefixed member.
                    /// </summary>
                    public class gTribRegularDTO
                    {
                        public string CSTReg { get; set; }
                        public string cClassTribReg { get; set; }
                        public decimal pAliqEfetRegIBSUF { get; set; }
                        public decimal vTribRegIBSUF { get; set; }
                        public decimal pAliqEfetRegIBSMun { get; set; }
                        public decimal vTribRegIBSMun { get; set; }
                        public decimal pAliqEfetRegCBS { get; set; }
                        public decimal vTribRegCBS { get; set; }
                    }
                    public gTribCompraGovDTO gTribCompraGov { get; set; }

                    /// <summary>
                    /// Same three-pair layout as gTribRegularDTO without the codes. Keep each
                    /// member's spelling, since a name-based serializer matches names exactly.
                    /// </summary>
                    public class gTribCompraGovDTO
                    {
                        public decimal pAliqIBSUF { get; set; }
                        public decimal vTribUBSUF { get; set; }
                        public decimal pAliqIBSMun { get; set; }
                        public decimal vTribIBSMun { get; set; }
                        public decimal pAliqCBS { get; set; }
                        public decimal vTribCBS { get; set; }
                    }
                }

                /// <summary>
                /// Four optional subgroups, each null when absent, plus two item totals whose names
                /// follow different patterns: vTotIBSMonoItem and vTotalCBSMonoItem.
                /// </summary>
                public class gIBSCBSMonoDTO
                {
                    public gMonoPadraoDTO gMonoPadrao { get; set; }

                    public class gMonoPadraoDTO
                    {
                        public decimal qBCMono { get; set; }
                        public decimal adRemIBS { get; set; }
                        public decimal adRemCBS { get; set; }
                        public decimal vIBSMono { get; set; }
                        public decimal vCBSMono { get; set; }
                    }

                    public gMonoRetenDTO gMonoReten { get; set; }

                    /// <summary>
                    /// gMonoRetenDTO, gMonoRetDTO and gMonoDifDTO share one layout but differ by a
                    /// suffix on every member name, so they are not interchangeable.
                    /// </summary>
                    public class gMonoRetenDTO
                    {
                        public decimal qBCMonoReten { get; set; }
                        public decimal adRemIBSReten { get; set; }
                        public decimal vIBSMonoReten { get; set; }
                        public decimal adRemCBSReten { get; set; }
                        public decimal vCBSMonoReten { get; set; }
                    }

                    public gMonoRetDTO gMonoRet { get; set; }

                    public class gMonoRetDTO
                    {
                        public decimal qBCMonoRet { get; set; }
                        public decimal adRemIBSRet { get; set; }
                        public decimal vIBSMonoRet { get; set; }
                        public decimal adRemCBSRet { get; set; }
                        public decimal vCBSMonoRet { get; set; }
                    }

                    public gMonoDifDTO gMonoDif { get; set; }

                    public class gMonoDifDTO
                    {
                        public decimal qBCMonoDif { get; set; }
                        public decimal adRemIBSDif { get; set; }
                        public decimal vIBSMonoDif { get; set; }
                        public decimal adRemCBSDif { get; set; }
                        public decimal vCBSMonoDif { get; set; }
                    }

                    public decimal vTotIBSMonoItem { get; set; }
                    public decimal vTotalCBSMonoItem { get; set; }
                }

                public class gTransfCredDTO
                {
                    public decimal vIBS { get; set; }
                    public decimal vCBS { get; set; }
                }

                /// <summary>
                /// competApur is kept as text and never parsed here.
                /// </summary>
                public class gAjusteCompetDTO
                {
                    public string competApur { get; set; }
                    public decimal vIBS { get; set; }
                    public decimal vCBS { get; set; }
                }

                public class gEstornoCredDTO
                {
                    public decimal vIBSEstCred { get; set; }
                    public decimal vCBSEstCred { get; set; }
                }

                /// <summary>
                /// gIBSCredPresDTO and gCBSCredPresDTO have the same three decimals but are
                /// separate types, so one cannot be assigned to the other.
                /// </summary>
                public class gCredPresOperDTO
                {
                    public decimal vBCCredPres { get; set; }
                    public int cCredPres { get; set; }

                    public gIBSCredPresDTO gIBSCredPres { get; set; }

                    public class gIBSCredPresDTO
                    {
                        public decimal pCredPres { get; set; }
                        public decimal vCredPres { get; set; }
                        public decimal vCredPresCondSus { get; set; }
                    }

                    public gCBSCredPresDTO gCBSCredPres { get; set; }

                    public class gCBSCredPresDTO
                    {
                        public decimal pCredPres { get; set; }
                        public decimal vCredPres { get; set; }
                        public decimal vCredPresCondSus { get; set; }
                    }
                }

                /// <summary>
                /// An int type code and a decimal value, with competApur kept as text.
                /// </summary>
                public class gCredPresIBSZFMDTO
                {
                    public string competApur { get; set; }
                    public int tpCredPresIBSZFM { get; set; }
                    public decimal vCredPresIBSZFM { get; set; }
                }
            }
        }

        /// <summary>
        /// Its lowercase tribCalcDTO is a different type from ObjetoDTO.TribCalcDTO and holds only
        /// the ISTot and IBSCBSTot groups.
        /// </summary>
        public class TotalDTO
        {
            public tribCalcDTO tribCalc { get; set; }

            public class tribCalcDTO
            {
                /// <summary>
                /// ISTot holds a single decimal vIS and is null as a whole when absent.
                /// </summary>
                public ISTotDTO ISTot { get; set; }

                public class ISTotDTO
                {
                    public decimal vIS { get; set; }
                }

                public IBSCBSTotDTO IBSCBSTot { get; set; }

                public class IBSCBSTotDTO
                {
                    public decimal vBCIBSCBS { get; set; }

                    public gIBSDTO gIBS { get; set; }

                    /// <summary>
                    /// Each level is flattened to vDif, vDevTrib and its own value, with no rates
                    /// or gRed groups. The credit figures sit at this level rather than per level.
                    /// </summary>
                    public class gIBSDTO
                    {
                        public gIBSUFDTO gIBSUF { get; set; }

                        public class gIBSUFDTO
                        {
                            public decimal vDif { get; set; }
                            public decimal vDevTrib { get; set; }
                            public decimal vIBSUF { get; set; }
                        }

                        public gIBSMunDTO gIBSMun { get; set; }

                        public class gIBSMunDTO
                        {
                            public decimal vDif { get; set; }
                            public decimal vDevTrib { get; set; }
                            public decimal vIBSMun { get; set; }
                        }

                        public decimal vIBS { get; set; }
                        public decimal vCredPres { get; set; }
                        public decimal vCredPresCondSus { get; set; }
                    }

                    public gCBSDTO gCBS { get; set; }

                    /// <summary>
                    /// Unlike gIBSDTO, it keeps vDif and vDevTrib directly, with no subgroups.
                    /// </summary>
                    public class gCBSDTO
                    {
                        public decimal vDif { get; set; }
                        public decimal vDevTrib { get; set; }
                        public decimal vCBS { get; set; }
                        public decimal vCredPres { get; set; }
                        public decimal vCredPresCondSus { get; set; }
                    }

                    public gMonoDTO gMono { get; set; }

                    /// <summary>
                    /// Six decimals for the plain, Reten and Ret amounts; there is no Dif pair at
                    /// total level.
                    /// </summary>
                    public class gMonoDTO
                    {
                        public decimal vIBSMono { get; set; }
                        public decimal vCBSMono { get; set; }
                        public decimal vIBSMonoReten { get; set; }
                        public decimal vCBSMonoReten { get; set; }
                        public decimal vIBSMonoRet { get; set; }
                        public decimal vCBSMonoRet { get; set; }
                    }

                    public gEstornoCredDTO gEstornoCred { get; set; }
                    /// <summary>
                    /// Same members as IBSCBSDTO.gEstornoCredDTO but a separate type, so values are
                    /// copied member by member.
                    /// </summary>
                    public class gEstornoCredDTO
                    {
                        public decimal vIBSEstCred { get; set; }
                        public decimal vCBSEstCred { get; set; }
                    }
                }
            }
        }

    }
}
