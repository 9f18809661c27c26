/*
 * Implements the three contract interfaces. Only ApiMethodsWrapper takes constructor arguments, an
 * API URL and a token, which it keeps in readonly fields.
 */
using EVVEVAN.Sosy.Contract;

namespace EVVEVAN.Sosy
{
    public class ScribbleService : IScribbleService
    {
    }

    public class ScribbleRestRepository : IScribbleRestRepository
    {
    }

    public class ApiMethodsWrapper : IApiMethodsWrapper
    {
        private readonly string _apiUrl;
        private readonly string _token;

        public ApiMethodsWrapper(string apiUrl, string token)
        {
            _apiUrl = apiUrl;
            _token = token;
        }
    }
}
