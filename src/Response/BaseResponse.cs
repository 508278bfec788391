/*
 * Base reply shape: a code and a msg string, plus a generic variant that adds Data and an integer
 * Nums.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Upstream.ZenreLio.Response
{
    public abstract class BaseResponse : ResponseBase
    {
        public string Code { get; set; }

        [JsonProperty(PropertyName = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Success only when Code trims to exactly "200"; " 200 " succeeds, while null, blank or
        /// "0" fail.
        /// </summary>
        [JsonIgnore]
        public override bool IsSuccessful => !string.IsNullOrWhiteSpace(this.Code) && this.Code.Trim().Equals("200", StringComparison.OrdinalIgnoreCase);

        protected BaseResponse() { }
    }

    public abstract class BaseResponse<TData> : BaseResponse
    {
        public TData Data { get; set; }

        public int Nums { get; set; }

        protected BaseResponse() { }
    }
}
