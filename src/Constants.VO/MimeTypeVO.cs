/*
 * Fixed set of MIME type values kept as static instances; the private constructor means no others
 * can be created outside the class.
 */
namespace Constants.VO
{
    public class MimeTypeVO
    {
        public static readonly MimeTypeVO json = new MimeTypeVO("application/json");
        public static readonly MimeTypeVO pdf = new MimeTypeVO("application/pdf");
        public static readonly MimeTypeVO html = new MimeTypeVO("text/html");

        public string Tipo { get; }

        private MimeTypeVO(string tipo)
        {
            Tipo = tipo;
        }
    }
}
