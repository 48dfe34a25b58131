/*
 * Plain request shape with no logic: header strings, a location given as an int municipio and a
 * string uf, and a list of items. Each item may carry optional nested impostoSeletivo and
 * tributacaoRegular groups.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CaldaVo.CalculadoraIbsCbs
{
    public class ParametrosCalculoDTO
    {

        //Dados Gerais 
        public string id { get; set; }
        public string versao { get; set; }
        /// <summary>
        /// Kept as a string, so the caller must format the timestamp; nothing here checks it.
        /// </summary>
        public string dataHoraEmissao { get; set; }

        public int municipio { get; set; }
        public string uf { get; set; }

        /// <summary>
        /// Null unless set, since the list is not created here.
        /// </summary>
        public List<ItemDTO> itens { get; set; }

        public class ItemDTO
        {
            [DataMember] public int numero { get; set; }
            [DataMember] public string ncm { get; set; }
            /// <summary>
            /// To a serializer that applies DataMember, EmitDefaultValue = false lets nbs,
            /// impostoSeletivo and tributacaoRegular be left out while null. The other members are
            /// written even when null or zero.
            /// </summary>
            [DataMember(EmitDefaultValue = false)] public string nbs { get; set; }
            [DataMember] public string cst { get; set; }
            [DataMember] public decimal baseCalculo { get; set; }
            [DataMember] public decimal quantidade { get; set; }
            [DataMember] public string unidade { get; set; }
            [DataMember(EmitDefaultValue = false)] public ImpostoSeletivoDTO impostoSeletivo { get; set; }
            [DataMember(EmitDefaultValue = false)] public TributacaoRegularDTO tributacaoRegular { get; set; }
            [DataMember] public string cClassTrib { get; set; }
        }

        /// <summary>
        /// Carries no DataMember attributes, unlike ItemDTO.
        /// </summary>
        public class ImpostoSeletivoDTO
        {
            public decimal baseCalculo { get; set; }
            public decimal quantidade { get; set; }
            public string unidade { get; set; }
            public decimal impostoInformado { get; set; }
            public string cClassTrib { get; set; }
        }

        public class TributacaoRegularDTO
        {
            public string cst { get; set; }
            public string cClassTrib { get; set; }
        }

    }
}
