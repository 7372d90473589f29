/*
 * Dispatches an API call, identified by method and api strings, with an argument array.
 */
namespace Helpshift
{

    public interface IWorkerMethodDispacther
    {
        void resolveAndCallApi(string methodIdentifier, string api, object[] args);
    }

}
