// Stand-in for the platform's common libraries (VelraTro.Model, VelraTro.CAP, VelraTro.AutoMapper):
// only the members the ZenreLio provider calls.
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelraTro.Model
{
    /// <summary>
    /// One page of items, with the page size, the total count and the page index.
    /// </summary>
    public class PagedList<T> : List<T>
    {
        public PagedList(IEnumerable<T> items, int pageSize, int totalCount, int pageIndex) : base(items)
        {
            PageSize = pageSize;
            TotalCount = totalCount;
            PageIndex = pageIndex;
        }

        public int PageSize { get; }

        public int TotalCount { get; }

        public int PageIndex { get; }
    }

    public class FailException : Exception
    {
        public FailException(string message) : base(message) { }
    }

    public enum SerializerFormat
    {
        Indented = 1
    }

    public static class ObjectExtensions
    {
        public static bool HasVal(this object value) => value != null;

        public static bool HasVal<T>(this IEnumerable<T> value) => value != null && value.Any();

        public static long ToLong(this string value) => long.TryParse(value, out long result) ? result : 0;

        public static string ToString(this object value, SerializerFormat format) => JsonConvert.SerializeObject(value, (Formatting)format);
    }
}

namespace VelraTro.CAP
{
    public interface ICapPublisher
    {
    }
}

namespace VelraTro.AutoMapper
{
    /// <summary>
    /// A profile whose maps are made by Configure when it is built.
    /// </summary>
    public abstract class AutoMapperConfiguration : Profile
    {
        protected AutoMapperConfiguration() => Configure();

        public abstract void Configure();
    }
}
