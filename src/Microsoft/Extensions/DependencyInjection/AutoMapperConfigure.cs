/*
 * Maps ErrorResponse onto each concrete, exported BaseResponse subclass in the assembly of the
 * ZenreLio ThisAssembly type, so an error reply can fill any typed response.
 */
using VelraTro.AutoMapper;
using VelraTro.Security.Upstream.ZenreLio;
using VelraTro.Security.Upstream.ZenreLio.Response;
using System.Linq;
using System.Reflection;

namespace Microsoft.Extensions.DependencyInjection
{
    internal class AutoMapperConfigure : AutoMapperConfiguration
    {
        private static Assembly _thisAssembly;

        private static Assembly ThisAssembly => _thisAssembly ??= typeof(VelraTro.Security.Upstream.ZenreLio.ThisAssembly).Assembly;

        public AutoMapperConfigure() { }

        public override void Configure()
        {
            // Abstract bases are skipped, and ErrorResponse itself qualifies, so it is also mapped
            // to itself.
            foreach (var type in ThisAssembly.ExportedTypes.Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(BaseResponse))))
            {
                this.CreateMap(typeof(ErrorResponse), type);
            }
        }
    }
}
