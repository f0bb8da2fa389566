// Stand-in for the CAD host's API: what the MCP tools read of a derived component: its name, file and link as plain values.
namespace Inventor
{
    public partial class DerivedComponentObject
    {
        public HealthStatusEnum HealthStatus { get; set; }
        public bool IsEmbedded { get; set; }
        public bool LinkedToFile { get; set; }
        public string Name { get; set; }
        public FileDescriptor ReferencedFile { get; set; }
        public bool SuppressLinkToFile { get; set; }
        public ObjectTypeEnum Type { get; set; }
    }
}
