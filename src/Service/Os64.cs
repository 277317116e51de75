/*
 * Carries the version and url strings read from the os64 JSON entry.
 */
namespace Evdavex.Service
{
  public class Os64
  {
    public string version { get; set; }

    public string url { get; set; }
  }
}
