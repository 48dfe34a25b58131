/*
 * Holds an operation's IBS/CBS parameter list and picks one entry for a stock item.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class NaturezaDeOperacaoDTO
    {
        public List<ParametroIbsCbsDTO> ParametrosIbsCbs { get; set; }

        public ParametroIbsCbsDTO ObtemParametroIbsCbs(int? idItemDeEstoque, int? idGrupo)
        {
            // An entry with the item's id wins; otherwise a general entry (no item) with the same
            // IdGrupo is used. A null list yields null, a null item id skips the first search, and
            // a null idGrupo matches entries whose IdGrupo is also null.
            return ParametrosIbsCbs?.FirstOrDefault(p => idItemDeEstoque != null && p.IdItemDeEstoque == idItemDeEstoque)
                ?? ParametrosIbsCbs?.FirstOrDefault(p => p.IdItemDeEstoque == null && p.IdGrupo == idGrupo);
        }
    }
}
