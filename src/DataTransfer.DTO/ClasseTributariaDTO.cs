/*
 * Holds a classification's numeric Id and its Codigo string, such as "200034".
 */
namespace DataTransfer.DTO
{
    public class ClasseTributariaDTO
    {
        public int Id { get; set; }
        public string Codigo { get; set; }
    }
}
