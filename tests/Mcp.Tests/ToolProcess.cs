namespace Mcp.Tests
{
    using System;
    using System.Text.Json.Nodes;

    // The test assembly as a program: it calls one tool of the in-process server (the tool's name the argument, its
    // arguments JSON on stdin) and writes the answer, so that a test can run a tool in a process of its own.
    public static class ToolProcess
    {
        public static void Main(string[] args)
        {
            using (var server = new InProcessServer())
            {
                Console.Write(server.Tool(args[0], (JsonObject)JsonNode.Parse(Console.In.ReadToEnd())).ToJsonString());
            }
        }
    }
}
