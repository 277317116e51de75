/*
 * Root JSON object pairing an os32 entry with an os64 entry.
 */
namespace Evdavex.Service
{
  public class ProxyApiVersionModel
  {
    public Os32 os32 { get; set; }

    public Os64 os64 { get; set; }
  }
}
