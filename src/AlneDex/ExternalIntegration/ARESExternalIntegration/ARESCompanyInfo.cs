/*
 * Plain data holder that the lookup helper fills from the first returned registry record.
 */
namespace AlneDex.ExternalIntegration.ARESExternalIntegration
{
  public class ARESCompanyInfo
  {
    public string FiscalID { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string ZipCode { get; set; }
  }
}
