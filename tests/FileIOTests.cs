/*
 * Turns off parallel test runs for the whole assembly, because the engine's objects are shared
 * static state. The test then checks that fileIO decodes the encoding of 2500 under key 17, and
 * that changing the last character gives -1.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FileIOTests
{
	[Fact]
	public void EncodedValueRoundTripsAndTamperingGivesMinusOne()
	{
		Engine.Reset();
		var io = new GameObject().AddComponent<fileIO>();
		string s = io.inputStr(2500, 17);
		Assert.Equal(2500, io.outputStr(s, 17));
		Assert.Equal(-1, io.outputStr(s.Substring(0, s.Length - 1) + "X", 17));
	}
}
