/*
 * Checks ObtemParametroIbsCbs's precedence. A parameter for the item id wins over one for the
 * group, and the general one, with neither id, matches only a call without ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Xunit;

namespace CalculadoraIbsCbs.Tests
{
    public class NaturezaDeOperacaoDTOTests
    {
        [Fact]
        public void ObtemParametroDoItemAntesDoGrupoAntesDoGeral()
        {
            var doItem = new ParametroIbsCbsDTO { IdItemDeEstoque = 7, IdGrupo = 3 };
            var doGrupo = new ParametroIbsCbsDTO { IdGrupo = 3 };
            var geral = new ParametroIbsCbsDTO();
            var natureza = new NaturezaDeOperacaoDTO { ParametrosIbsCbs = new List<ParametroIbsCbsDTO> { geral, doGrupo, doItem } };

            Assert.Same(doItem, natureza.ObtemParametroIbsCbs(7, 3));
            // Item 8 is not item 7, so the group 3 parameter is used.
            Assert.Same(doGrupo, natureza.ObtemParametroIbsCbs(8, 3));
            // Neither id matches, and the result is null, not the general parameter.
            Assert.Null(natureza.ObtemParametroIbsCbs(8, 4));
            Assert.Same(geral, natureza.ObtemParametroIbsCbs(null, null));
            // Without a general parameter, a call without ids finds nothing.
            Assert.Null(new NaturezaDeOperacaoDTO { ParametrosIbsCbs = new List<ParametroIbsCbsDTO> { doItem } }.ObtemParametroIbsCbs(null, null));
        }
    }
}
