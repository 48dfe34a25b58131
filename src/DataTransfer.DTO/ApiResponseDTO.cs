/*
 * Holds a call's outcome: success flag, message, and returned data as text and stream.
 */
using System.IO;

namespace DataTransfer.DTO
{
    public class ApiResponseDTO
    {
        public bool IsSucesso { get; set; }
        public string Mensagem { get; set; }
        public string Dados { get; set; }
        public MemoryStream DadosAsStream { get; set; }
    }
}
