/*
 * Pulls school member lists for one device from the upstream provider and maps them to Personnel
 * records, either as a full snapshot or as changes since a given time. Both methods stamp
 * credentials with SetRequestProject, send the request on the client named ProviderName, and keep
 * only members whose CardId is non-blank and not "0". A missing or failed response is logged and
 * gives null.
 */
using VelraTro.Model;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.ZenreLio.Model;
using VelraTro.Security.Upstream.ZenreLio.Request;
using VelraTro.Security.Upstream.ZenreLio.Response;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace VelraTro.Security.Upstream.ZenreLio
{
    public partial class RealNameService
    {
        public override async Task<PagedList<Personnel>> GetAllUsersAsync(string deviceSn, int page, AuthInfo auth)
        {
            // The upstream call returns every member at once, so only page 1 (or a lower number)
            // is served; any later page gets null, which ends the caller's paging.
            if (page > 1) return null;

            IEnumerable<Personnel> collection = null;
            GetAllSchoolMemberInfoRequest request = new GetAllSchoolMemberInfoRequest
            {
                DeviceId = deviceSn
            };
            SetRequestProject(request, auth);
            GetAllSchoolMemberInfoResponse response = await _clientFactory.CreateClient(ProviderName).ExecuteAsyc<GetAllSchoolMemberInfoResponse, ErrorResponse>(request, isXWWWFormUrlEncoded: false);
            if (response != null && response.IsSuccessful && response.Data != null)
            {
                if (response.Data.HasVal())
                    collection = response.Data.Member?.Where(m => { return !string.IsNullOrWhiteSpace(m.CardId) && m.CardId != "0"; }).Select(item => ToEmployees(item, 2));
            }
            else if (response == null)
                _logger.LogError("{0} 请求失败", request.GetType().FullName);
            else
                _logger.LogError("{0} 请求失败,{1}", request.GetType().FullName, response.Message);

            if (collection.HasVal())
            {
                int count = collection.Count();
                // The whole list is one page, so total and page size both equal the count: 40
                // members give PagedList(…, 40, 40, 1).
                return new PagedList<Personnel>(collection, count, count, 1);
            }
            return null;
        }

        public override async Task<EmployeeChanges> GetUsersAsync(string deviceSn, DateTime lastModifyTime, AuthInfo auth)
        {
            EmployeeChanges result = null;
            var thisModifyTime = DateTimeOffset.Now;
            // The window runs from lastModifyTime to now, both sent as Unix milliseconds in
            // strings; a Utc DateTime of 1970-01-01 00:00:10 becomes "10000", while Local or
            // Unspecified kinds are read with the local offset.
            UpdateAllSchoolMemberInfoRequest request = new UpdateAllSchoolMemberInfoRequest
            {
                DeviceId = deviceSn,
                LastUpdateTime = new DateTimeOffset(lastModifyTime).ToUnixTimeMilliseconds().ToString(),
                ThisUpdateTime = thisModifyTime.ToUnixTimeMilliseconds().ToString(),
            };
            SetRequestProject(request, auth);
            UpdateAllSchoolMemberInfoResponse response = await _clientFactory.CreateClient(ProviderName).ExecuteAsyc<UpdateAllSchoolMemberInfoResponse, ErrorResponse>(request, isXWWWFormUrlEncoded: false);

            if (response != null && response.IsSuccessful)
            {
                if (response.Data.HasVal())
                {
                    result = new EmployeeChanges();
                    // Deletes get status 3 and adds and updates status 2; a null Delete list
                    // leaves Deletes null.
                    result.Deletes = response.Data.Delete?.Where(m => { return !string.IsNullOrWhiteSpace(m.CardId) && m.CardId != "0"; }).Select(item => ToEmployees(item, 3));
                    result.AddOrUpdates = response.Data.Add?.Where(m => { return !string.IsNullOrWhiteSpace(m.CardId) && m.CardId != "0"; }).Select(item => ToEmployees(item, 2));
                    // When Add yields members, Update is appended, with a null Update replaced by
                    // an empty sequence so the Adds survive; otherwise the Update result alone is
                    // used, and it can be null.
                    if (result.AddOrUpdates.HasVal())
                        result.AddOrUpdates = result.AddOrUpdates.Concat(response.Data.Update?.Where(m => { return !string.IsNullOrWhiteSpace(m.CardId) && m.CardId != "0"; }).Select(item => ToEmployees(item, 2)) ?? Enumerable.Empty<Personnel>());
                    else
                        result.AddOrUpdates = response.Data.Update?.Where(m => { return !string.IsNullOrWhiteSpace(m.CardId) && m.CardId != "0"; }).Select(item => ToEmployees(item, 2));
                }
            }
            else if (response == null)
                _logger.LogError("{0} 请求失败", request.GetType().FullName);
            else
                _logger.LogError("{0} 请求失败,{1}", request.GetType().FullName, response.Message);

            // Null when the call failed or when Data did not pass HasVal.
            return result;
        }
    }
}
