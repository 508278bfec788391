/*
 * Plain data holder for a school's id, name, logo and an integer count.
 */
namespace VelraTro.Security.Upstream.ZenreLio.Model
{
    public class School
    {
        public string SchoolId { get; set; }

        public string Name { get; set; }

        public string Logo { get; set; }

        public int Count { get; set; }
    }
}
