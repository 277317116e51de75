/*
 * Sends JSON requests to a base address set at construction and turns JSON replies into objects of
 * the caller's type. Get and Post block on DoGetAsync and DoPostAsync. Each of those builds a new
 * HttpClient per call, waits for the response, and then, in a continuation, checks the status,
 * reads and deserializes the body, passes the object to the callback and also returns it.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evdavex.Helpers;
using Newtonsoft.Json;

namespace Evdavex.Service
{
  public class BaseApi : IDisposable
  {
    /// <summary>
    /// Relative paths resolve against this base: a base ending in /files/ plus x.json gives
    /// /files/x.json, while /files without the slash gives /x.json.
    /// </summary>
    private readonly string _baseUri;

    protected BaseApi(string baseUri)
    {
      _baseUri = baseUri;
    }

    protected T Get<T>(string resourceUriString, object objectGet, Action<T> callback) where T : class
    {
      // Blocks the calling thread until the request, deserialization and callback finish, and a
      // failure comes out wrapped in an AggregateException.
      return DoGetAsync<T>(resourceUriString, objectGet, CancellationToken.None, callback).Result;
    }

    protected async Task<T> DoGetAsync<T>(string resourceUri, object objectGet, CancellationToken cancellationToken, Action<T> callback)
      where T : class
    {

      T result = null;
      using (var httpClient = new HttpClient { BaseAddress = new Uri(_baseUri) })
      {
        httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        httpClient.DefaultRequestHeaders.Add("Evdavex-Token", AppFacade.EvdavexToken);

        using (var request = new HttpRequestMessage(HttpMethod.Get, resourceUri))
        {
          request.Content = new StringContent(
            JsonConvert.SerializeObject(objectGet), Encoding.UTF8, "application/json");
          // Because the continuation itself is awaited, result is set and the callback has run
          // before the method returns, and an error thrown inside it skips the callback and
          // propagates.
          await httpClient.GetAsync(resourceUri, cancellationToken).ContinueWith(responseTask =>
          {
            // A failed status throws here, so its body is never taken for a result.
            var response = responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            result = JsonConvert.DeserializeObject<T>(response);
            callback(result);
          }, cancellationToken);
        }
      }
      return result;
    }

    protected T Post<T>(string resourceUriString, object objectToPost, Action<T> callback) where T : class
    {
      return DoPostAsync<T>(resourceUriString, objectToPost, CancellationToken.None, callback).Result;
    }

    protected async Task<T> DoPostAsync<T>(string resourceUri, object objectToPost, CancellationToken cancellationToken, Action<T> callback)
      where T : class
    {

      T result = null;
      using (var httpClient = new HttpClient { BaseAddress = new Uri(_baseUri) })
      {
        // Unlike GET, POST sends no Evdavex-Token header.
        httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

        using (var request = new HttpRequestMessage(HttpMethod.Post, resourceUri))
        {
          request.Content = new StringContent(
            JsonConvert.SerializeObject(objectToPost), Encoding.UTF8, "application/json");
          await httpClient.SendAsync(request, cancellationToken).ContinueWith(responseTask =>
          {
            var response = responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            result = JsonConvert.DeserializeObject<T>(response);
            callback(result);
          }, cancellationToken);
        }
      }
      return result;
    }

    /// <summary>
    /// There is nothing to release, because each call disposes its own HttpClient.
    /// </summary>
    public void Dispose()
    {
    }
  }
}
