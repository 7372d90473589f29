// Stand-in for the maker's error analytics report data (Alsanor.Services.ErrorAnalytics): plain holders, nothing is sent.
namespace Alsanor.Services.ErrorAnalytics
{
    public class ParsedException
    {
    }
}

namespace Alsanor.Services.ErrorAnalytics.Payload.Information
{
    public class Sbs
    {
    }

    public class App
    {
    }
}
