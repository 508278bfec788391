/*
 * Plain data holder for one school member, used in the member lists of replies; all seven fields
 * are strings.
 */
namespace VelraTro.Security.Upstream.ZenreLio.Model
{
    public class Member
    {
        public string UserId { get; set; }

        public string UserType { get; set; }

        public string RealName { get; set; }

        public string Grade { get; set; }

        public string GradeName { get; set; }

        public string ClassId { get; set; }

        public string CardId { get; set; }
    }
}
