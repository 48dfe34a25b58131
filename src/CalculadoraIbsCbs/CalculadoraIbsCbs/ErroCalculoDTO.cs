/*
 * Plain data holder for an error report: four strings, an int status and a DateTimeOffset
 * timestamp.
 */
using System;

namespace CaldaVo.CalculadoraIbsCbs
{
    public class ErroCalculoDTO
    {
        public string type { get; set; }
        public string title { get; set; }
        public int status { get; set; }
        public string detail { get; set; }
        public string instance { get; set; }
        public DateTimeOffset timestamp { get; set; }
    }
}
