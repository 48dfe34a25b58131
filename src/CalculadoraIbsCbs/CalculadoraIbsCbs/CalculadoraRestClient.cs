/*
 * Wraps blocking HTTP calls to a calculation REST API. Its base address comes from the
 * CALCULADORA_URL environment variable, or a fixed default when that is unset. Every public call
 * builds a fresh HttpClient through initClient, optionally with a client certificate. It runs the
 * request inside Task.Run, blocks on Task.WaitAll, and packs the success flag, reason phrase and
 * body into an ApiResponseDTO. The Get overloads turn up to five arguments into path segments
 * through toString and get. SessionId and LoginTime are process-wide: Post stamps LoginTime, and
 * IsLogged also needs SessionId, which callers set.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Constants.VO;
using DataTransfer.DTO;
using Presentation.Infra.Context;

namespace CaldaVo.CalculadoraIbsCbs
{
    public static class CalculadoraRestClient
    {
        /// <summary>
        /// Process-wide value; IsLogged treats null as logged out, and nothing in this class
        /// assigns it.
        /// </summary>
        public static string SessionId { get; set; }
        public static List<int> IdsFuncionalidadesPermitidas { get; set; }

        /// <summary>
        /// Post sets this to local time after each POST completes, whatever its status code. It is
        /// DateTime.MinValue until then, so IsLogged is false before any Post.
        /// </summary>
        public static DateTime LoginTime { get; private set; }

        /// <summary>
        /// The one-hour window is strict: with LoginTime at 10:00, IsLogged is true at 10:59 but
        /// false from 11:00 on, because 10:00 &gt; 10:00 fails.
        /// </summary>
        public static bool IsLogged => SessionId != null && LoginTime > DateTime.Now.AddHours(-1);

        public static ApiResponseDTO Get(string uri)
        {
            return get(
                null,
                uri,
                parameters: null);
        }

        public static ApiResponseDTO Get(string ambiente, X509Certificate2 certificado, string uri)
        {
            return get(
                certificado,
                uri,
                parameters: null);
        }

        public static ApiResponseDTO Get(string ambiente, X509Certificate2 certificado, string uri, object p1)
        {
            // toString turns a DateTime into yyyyMMdd and any other value into its ToString text,
            // and get then appends it as one path segment.
            var parameters = new List<string>(new[] { toString(p1) });
            return get(
                certificado,
                uri,
                parameters);
        }

        public static ApiResponseDTO Get(string ambiente, X509Certificate2 certificado, string uri, object p1, object p2)
        {
            // Arguments keep their order as path segments: with uri x, p1 = 7 and p2 = null, the
            // request goes to x/7/null.
            var parameters = new List<string>(new[] { toString(p1), toString(p2) });
            return get(
                certificado,
                uri,
                parameters);
        }

        public static ApiResponseDTO Get(string ambiente, X509Certificate2 certificado, string uri, object p1, object p2, object p3)
        {
            var parameters = new List<string>(new[] { toString(p1), toString(p2), toString(p3) });
            return get(
                certificado,
                uri,
                parameters);
        }

        public static ApiResponseDTO Get(string ambiente, X509Certificate2 certificado, string uri, object p1, object p2, object p3, object p4)
        {
            var parameters = new List<string>(new[] { toString(p1), toString(p2), toString(p3), toString(p4) });
            return get(
                certificado,
                uri,
                parameters);
        }

        public static ApiResponseDTO Get(string ambiente, X509Certificate2 certificado, string uri, object p1, object p2, object p3, object p4, object p5)
        {
            var parameters = new List<string>(new[] { toString(p1), toString(p2), toString(p3), toString(p4), toString(p5) });
            return get(
                certificado,
                uri,
                parameters);
        }

        /// <summary>
        /// Sends dados as a UTF-8 body with the JSON media type and no client certificate. The
        /// response body is always read as a string, whatever its content type.
        /// </summary>
        public static ApiResponseDTO Post(string uri, string dados)
        {
            StringContent content = new StringContent(dados, Encoding.UTF8, MimeTypeVO.json.Tipo);
            ApiResponseDTO apiResponse = null;
            // Task.Run moves the async work to the thread pool, so its awaits do not need the
            // caller's blocked context. A failure such as a timeout surfaces from WaitAll as an
            // AggregateException, and nothing is returned.
            Task.WaitAll(Task.Run(async () =>
                    {
                        using var client = initClient(null);
                        client.CancelPendingRequests();
                        using var postResponse = await client.PostAsync(uri, content);
                        apiResponse = new ApiResponseDTO
                        {
                            IsSucesso = postResponse.IsSuccessStatusCode,
                            Mensagem = postResponse.ReasonPhrase,
                            Dados = await postResponse.Content.ReadAsStringAsync()
                        };
                    }
                )
            );
            // Reached only after WaitAll returns, so a request that throws leaves LoginTime
            // unchanged.
            LoginTime = DateTime.Now;
            return apiResponse;
        }

        /// <summary>
        /// Builds the path like the one-argument Get, but getClient keeps no body for HTML
        /// responses.
        /// </summary>
        public static ApiResponseDTO GetClient(string ambiente, X509Certificate2 certificado, string uri, object p1)
        {
            var parameters = new List<string>(new[] { toString(p1) });
            return getClient(
                certificado,
                uri,
                parameters);
        }

        /// <summary>
        /// Appends each parameter as a further segment without escaping, so a value holding a slash
        /// adds more than one segment.
        /// </summary>
        private static ApiResponseDTO get(X509Certificate2 certificado, string uri, IEnumerable<string> parameters)
        {
            if (parameters != null)
                foreach (string param in parameters)
                {
                    // Null, empty or blank values become the literal text null: parameters 10, ""
                    // and null on uri calc give calc/10/null/null.
                    var paramValue = string.IsNullOrWhiteSpace(param) ? "null" : param;
                    uri += $"/{paramValue}";
                }

            ApiResponseDTO apiResponse = null;
            Task.WaitAll(Task.Run(async () =>
                    {
                        using var client = initClient(certificado);
                        client.CancelPendingRequests();
                        using HttpResponseMessage responseMessage = await client.GetAsync(uri);
                        // Built before the body is read, so non-success responses still carry
                        // their body when the content type matches.
                        apiResponse = new ApiResponseDTO
                        {
                            IsSucesso = responseMessage.IsSuccessStatusCode,
                            Mensagem = responseMessage.ReasonPhrase
                        };
                        // MediaType excludes parameters such as charset, so a charset suffix does
                        // not stop a match. JSON and HTML bodies go to Dados and PDF to
                        // DadosAsStream, while any other or missing type leaves both unassigned
                        // here.
                        if (responseMessage.Content.Headers.ContentType?.MediaType == MimeTypeVO.json.Tipo)
                            apiResponse.Dados = await responseMessage.Content.ReadAsStringAsync();
                        else if (responseMessage.Content.Headers.ContentType?.MediaType == MimeTypeVO.pdf.Tipo)
                        {
                            var contentStream = await responseMessage.Content.ReadAsStreamAsync();
                            // Copied into memory because the response and client are disposed when
                            // this lambda ends. Position is reset to 0 so readers start at the
                            // first byte.
                            apiResponse.DadosAsStream = new System.IO.MemoryStream();
                            await contentStream.CopyToAsync(apiResponse.DadosAsStream);
                            apiResponse.DadosAsStream.Position = 0;
                        }
                        else if(responseMessage.Content.Headers.ContentType?.MediaType == MimeTypeVO.html.Tipo)
                            apiResponse.Dados = await responseMessage.Content.ReadAsStringAsync();
                    }
                )
            );
            return apiResponse;
        }

        /// <summary>
        /// Identical to get except that it has no HTML branch, so HTML bodies are dropped.
        /// </summary>
        private static ApiResponseDTO getClient(X509Certificate2 certificado, string uri, IEnumerable<string> parameters)
        {
            if (parameters != null)
                foreach (string param in parameters)
                {
                    var paramValue = string.IsNullOrWhiteSpace(param) ? "null" : param;
                    uri += $"/{paramValue}";
                }

            ApiResponseDTO apiResponse = null;
            Task.WaitAll(Task.Run(async () =>
                    {
                        using var client = initClient(certificado);
                        client.CancelPendingRequests();
                        using HttpResponseMessage responseMessage = await client.GetAsync(uri);
                        apiResponse = new ApiResponseDTO
                        {
                            IsSucesso = responseMessage.IsSuccessStatusCode,
                            Mensagem = responseMessage.ReasonPhrase
                        };
                        if (responseMessage.Content.Headers.ContentType?.MediaType == MimeTypeVO.json.Tipo)
                            apiResponse.Dados = await responseMessage.Content.ReadAsStringAsync();
                        else if (responseMessage.Content.Headers.ContentType?.MediaType == MimeTypeVO.pdf.Tipo)
                        {
                            var contentStream = await responseMessage.Content.ReadAsStreamAsync();
                            apiResponse.DadosAsStream = new System.IO.MemoryStream();
                            await contentStream.CopyToAsync(apiResponse.DadosAsStream);
                            apiResponse.DadosAsStream.Position = 0;
                        }
                    }
                )
            );
            return apiResponse;
        }

        /// <summary>
        /// Reads the environment variable on every call, so a change applies to the next request.
        /// The returned client disposes its handler and is itself disposed by each caller's using.
        /// </summary>
        private static HttpClient initClient(X509Certificate2 certificado)
        {
            string url = Environment.GetEnvironmentVariable("CALCULADORA_URL") ?? "https://piloto-cbs.tributos.gov.br/servico/calculadora-consumo/api/";
            var httpClientHandler = new HttpClientHandler();
            if (certificado != null)
                httpClientHandler.ClientCertificates.Add(certificado);

            // Relative uri values resolve against BaseAddress by standard Uri rules, so the base
            // needs a trailing slash or its last segment is replaced.
            return new HttpClient(httpClientHandler)
            {
                BaseAddress = new Uri(url),
                Timeout = Context.TimeOut,
            };
        }


        #region Marshallers

        /// <summary>
        /// A boxed DateTime becomes yyyyMMdd with the time dropped. Other values use ToString under
        /// the current culture, so a decimal 1.5 may become 1,5. Null stays null, and get turns it
        /// into the text null.
        /// </summary>
        private static string toString(object value)
        {
            if (value is DateTime)
                return string.Format("{0:yyyyMMdd}", value);

            return value?.ToString();
        }

        #endregion
    }
}
