/*
 * Loads the situation and class lists once from a JSON resource embedded in the assembly. This
 * happens in the static constructor, which runs on the first access to either property.
 */
using System.Collections.Generic;
using System.IO;
using DataTransfer.DTO;
using Newtonsoft.Json.Linq;

namespace Facilities.Caches
{
    public static class CacheLocal
    {
        public static List<SituacaoTributariaDTO> SituacoesTributarias { get; }
        public static List<ClasseTributariaDTO> ClassesTributarias { get; }

        static CacheLocal()
        {
            // If no resource has this name, the stream is null and the constructor throws. Every
            // later access to CacheLocal then throws TypeInitializationException.
            using (var leitor = new StreamReader(typeof(CacheLocal).Assembly.GetManifestResourceStream("Facilities.Caches.CacheLocal.json")))
            {
                var dados = JObject.Parse(leitor.ReadToEnd());
                SituacoesTributarias = dados["SituacoesTributarias"].ToObject<List<SituacaoTributariaDTO>>();
                ClassesTributarias = dados["ClassesTributarias"].ToObject<List<ClasseTributariaDTO>>();
            }
        }
    }
}
