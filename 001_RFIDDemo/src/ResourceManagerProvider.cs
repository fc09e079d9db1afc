using System.Resources;

namespace RFIDDemo
{
    /// <summary>
    /// 界面文字资源
    /// </summary>
    public static class ResourceManagerProvider
    {
        public static ResourceManager ResourceManager
        {
            // Text lookups go through Resource1's manager.
            get { return Resource1.ResourceManager; }
        }
    }
}
