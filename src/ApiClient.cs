/*
 * Wraps the server's HTTP endpoints in static async methods that share one HttpClient and build
 * each URL as ConfigKeys.BaseUrl plus a path. The fetch methods read and log the body, then on a
 * success status deserialize it with System.Text.Json into UsageRecord or LogEntry objects. Any
 * failure surfaces as a plain Exception whose message is looked-up text followed by the body.
 * PostRequestAsync posts the credentials as JSON and returns the LoginResponse holding the token,
 * which a caller passes to FetchAuthorizedItemsAsync. That method stores the token as the shared
 * client's Authorization header, so every later request from any method here carries it.
 */
#region

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

#endregion

/// <summary>Static class to handle HTTP requests.</summary>
public static class ApiClient
{
    private static readonly HttpClient httpClient = new HttpClient();

    /// <summary>Get list of usage records.</summary>
    public static async Task<List<UsageRecord>> FetchItemsAsync()
    {
        // The URL is the base URL followed by the endpoint path, so the base must supply any
        // separator needed.
        string url = ConfigKeys.BaseUrl + ConfigKeys.ProductsPath;
        // Any exception in this block, including the ones thrown below, is caught and rethrown as
        // a new Exception that carries only its message.
        try
        {
            HttpResponseMessage response = await ApiClient.httpClient.GetAsync(url);
            string body = await response.Content.ReadAsStringAsync();
            // The body is logged before the status is checked, so error bodies are logged too; the
            // explicit arguments replace the caller-info defaults of Logger.Log.
            Logger.Log(StringLookup.GetString(1528224264) + body, StringLookup.GetString(1528224287), 108, StringLookup.GetString(1528224732));
            if (response.IsSuccessStatusCode)
            {
                List<UsageRecord> items = JsonSerializer.Deserialize<List<UsageRecord>>(body);
                // Deserialize returns null when the body is the JSON literal null; an empty array
                // gives an empty list, which is returned.
                if (items != null)
                {
                    return items;
                }

                throw new Exception($"{StringLookup.GetString(1528224384)}{body}");
            }

            throw new Exception($"{StringLookup.GetString(1528224442)}{body}");
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>Ping servers, to see if they are online.</summary>
    public static async Task<bool> CheckStatusAsync()
    {
        HttpResponseMessage response = await ApiClient.httpClient.GetAsync(ConfigKeys.BaseUrl + ConfigKeys.StatusPath);
        if (!response.IsSuccessStatusCode)
        {
            throw new Exception($"{StringLookup.GetString(1528224575)}{await response.Content.ReadAsStringAsync()}");
        }

        // This is always true here, because a failing status has already thrown, so callers see
        // either true or an exception.
        return response.IsSuccessStatusCode;
    }

    /// <summary>Request token from server.</summary>
    public static async Task<LoginResponse> PostRequestAsync(string userName, string password, string token)
    {
        Pair<string, string> credentials = new Pair<string, string>(userName, password);
        string url = ConfigKeys.BaseUrl + ConfigKeys.LoginPath;
        StringContent content = new StringContent(JsonSerializer.Serialize(credentials), Encoding.UTF8, StringLookup.GetString(1528224762));
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        request.Headers.Add(StringLookup.GetString(1528224643), StringLookup.GetString(1528224662));
        // The token argument is added as a header on this request only, not on the shared client.
        request.Headers.Add(StringLookup.GetString(1528224678), token);
        HttpResponseMessage response = await ApiClient.httpClient.SendAsync(request);
        string body = await response.Content.ReadAsStringAsync();
        // Only the status code is logged here, not the body.
        Logger.Log(StringLookup.GetString(1528224264) + response.StatusCode, StringLookup.GetString(1528224287), 40, StringLookup.GetString(1528224833));

        // Return token.
        if (response.IsSuccessStatusCode)
        {
            try
            {
                LoginResponse loginResponse = JsonSerializer.Deserialize<LoginResponse>(body);
                if (loginResponse != null && !string.IsNullOrEmpty(loginResponse.Token))
                {
                    return loginResponse;
                }

                // This exception is not a JsonException, so it passes the catch below unchanged.
                throw new Exception(StringLookup.GetString(1528224861));
            }
            catch (JsonException ex)
            {
                throw new Exception(ex.Message);
            }
        }

        // Handle error message.
        Annotation annotation = null;
        try
        {
            annotation = JsonSerializer.Deserialize<Annotation>(body);
        }
        catch (JsonException)
        {
            // A body that is not JSON carries no message: the fallback below is used.
        }

        // The server's message is used when present, otherwise the looked-up default; the null
        // check below covers a lookup that returns null, so the thrown message is never null.
        string errorMessage = annotation?.Message ?? StringLookup.GetString(1528224861);
        if (errorMessage == null)
        {
            errorMessage = string.Empty;
        }

        throw new Exception(errorMessage);
    }

    /// <summary>Get the log entries, using the given token.</summary>
    public static async Task<List<LogEntry>> FetchAuthorizedItemsAsync(string authToken)
    {
        // Set 'new' token.
        string url = ConfigKeys.BaseUrl + ConfigKeys.ActivationsPath;
        // This is set before the try, so the header stays in place even when the request fails.
        ApiClient.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringLookup.GetString(1528224380), authToken);
        try
        {
            HttpResponseMessage response = await ApiClient.httpClient.GetAsync(url);
            string body = await response.Content.ReadAsStringAsync();
            Logger.Log(StringLookup.GetString(1528224264) + body, StringLookup.GetString(1528224287), 76, StringLookup.GetString(1528224496));
            if (response.IsSuccessStatusCode)
            {
                List<LogEntry> items = JsonSerializer.Deserialize<List<LogEntry>>(body);
                if (items != null)
                {
                    return items;
                }

                throw new Exception($"{StringLookup.GetString(1528224384)}{body}");
            }

            throw new Exception($"{StringLookup.GetString(1528224442)}{body}");
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>Request a single usage record.</summary>
    public static async Task<UsageRecord> FetchItemAsync()
    {
        // This uses the same products path as FetchItemsAsync with a looked-up suffix appended.
        string url = ConfigKeys.BaseUrl + ConfigKeys.ProductsPath + StringLookup.GetString(1528224606);
        try
        {
            HttpResponseMessage response = await ApiClient.httpClient.GetAsync(url);
            string body = await response.Content.ReadAsStringAsync();
            Logger.Log(StringLookup.GetString(1528224264) + body, StringLookup.GetString(1528224287), 138, StringLookup.GetString(1528224612));
            if (response.IsSuccessStatusCode)
            {
                UsageRecord item = JsonSerializer.Deserialize<UsageRecord>(body);
                if (item != null)
                {
                    return item;
                }

                // A JSON null body ends here, and unlike the list methods this message does not
                // include the body.
                throw new Exception(StringLookup.GetString(1528224516));
            }

            throw new Exception($"{StringLookup.GetString(1528224442)}{body}");
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message ?? string.Empty);
        }
    }
}
