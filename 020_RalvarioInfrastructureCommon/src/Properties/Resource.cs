using System.Resources;

namespace Ralvario.Infrastructure.Common.Properties
{
    /// <summary>
    /// The message texts of Resource.resx, looked up by LocalizeMessageType name.
    /// </summary>
    public class Resource
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Ralvario.Infrastructure.Common.Properties.Resource", typeof(Resource).Assembly);
    }
}
