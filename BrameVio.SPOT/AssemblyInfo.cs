[assembly: System.Reflection.AssemblyVersion("1.0.*")]
