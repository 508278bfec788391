/*
 * Sends a multipart form to uploadPhoto with school, device and card ids, a numeric time, and the
 * photo bytes as a file part under the key Photo.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/uploadPhoto", contentType: "multipart/form-data")]
    public class UploadPhotoRequest : BaseRequest
    {
        [Body(key: "schoolId")]
        public string SchoolId { get; set; }

        [Body(key: "deviceId")]
        public string DeviceId { get; set; }

        [Body(key: "cardId")]
        public string CardId { get; set; }

        [File(key: "Photo")]
        public byte[] Photo { get; set; }

        [Body(key: "time")]
        public long Time { get; set; }
    }
}
