namespace DataTransfer.DTO
{
    /// <summary>
    /// Carries an NBS code as text, dotted as in "1.2201.10.00".
    /// </summary>
    public class ServicoNbsDTO
    {
        public string Codigo { get; set; }
    }
}
