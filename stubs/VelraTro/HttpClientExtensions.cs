// Stand-in for the platform's HTTP helper: builds a real POST from a request's attributes and reads
// the reply, mapping an error reply onto the expected type.
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using VelraTro.Security.Model;

namespace Microsoft.Extensions.Http
{
    public static class HttpClientExtensions
    {
        public static async Task<TResponse> ExecuteAsyc<TResponse, TError>(this HttpClient client, RequestBase request, bool isXWWWFormUrlEncoded)
        {
            PostRequestAttribute post = request.GetType().GetCustomAttribute<PostRequestAttribute>();
            List<string> query = new List<string>();
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (PropertyInfo property in request.GetType().GetProperties())
            {
                object value = property.GetValue(request);
                if (value == null || property.GetCustomAttribute<NotParameterAttribute>() != null)
                    continue;
                if (property.GetCustomAttribute<FileAttribute>() is FileAttribute file)
                    multipart.Add(new ByteArrayContent((byte[])value), file.Key, file.Key);
                else if (property.GetCustomAttribute<QueryAttribute>() is QueryAttribute key)
                    query.Add(Uri.EscapeDataString(key.Key) + "=" + Uri.EscapeDataString(value.ToString()));
                else
                    fields.Add(new KeyValuePair<string, string>(property.GetCustomAttribute<BodyAttribute>()?.Key ?? property.Name, value.ToString()));
            }

            HttpContent content = new FormUrlEncodedContent(fields);
            if (!isXWWWFormUrlEncoded && post.ContentType == "multipart/form-data")
            {
                foreach (KeyValuePair<string, string> field in fields)
                    multipart.Add(new StringContent(field.Value), field.Key);
                content = multipart;
            }

            string url = request.EndPointBaseUri.AbsoluteUri.TrimEnd('/') + post.Resource + (query.Count > 0 ? "?" + string.Join("&", query) : "");
            try
            {
                using HttpResponseMessage reply = await client.PostAsync(url, content);
                string body = await reply.Content.ReadAsStringAsync();
                if (reply.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<TResponse>(body);
                return request.Service.GetRequiredService<IMapper>().Map<TResponse>(JsonConvert.DeserializeObject<TError>(body));
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is JsonException)
            {
                request.Logger?.LogError("{0} {1}", url, ex.Message);
                return default;
            }
        }
    }
}
