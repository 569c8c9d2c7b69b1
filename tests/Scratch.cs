using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalreVik.Tests
{
	// Every run keeps the files the app writes (Personal folder) in a scratch HOME.
	static class Scratch
	{
		[ModuleInitializer]
		internal static void Init()
		{
			var home = Path.Combine(Path.GetTempPath(), "calrevik-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
		}
	}
}
