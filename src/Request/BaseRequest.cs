/*
 * Base for ZenreLio requests: every subclass carries appKey, appSecret and sign as query values,
 * and the endpoint base URI is marked NotParameter.
 */
using VelraTro.Security.Model;
using System;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    public abstract class BaseRequest : RequestBase
    {
        [NotParameter]
        public override Uri EndPointBaseUri { get; set; }

        [Query(key: "appKey")]
        public virtual string AppKey { get; set; }

        [Query(key: "appSecret")]
        public virtual string AppSecret { get; set; }

        [Query(key: "sign")]
        public virtual string Sign { get; set; }

        protected BaseRequest() { }
    }
}
