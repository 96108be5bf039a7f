[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AudioConfigTool.Tests")]
