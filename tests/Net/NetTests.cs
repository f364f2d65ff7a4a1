/*
 * Pump calls each frame move about once a millisecond until done returns true, failing the test
 * after five seconds.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

public class NetTests
{
    internal static void Pump(Func<bool> done, params Action[] frameMoves)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
            foreach (Action move in frameMoves) move();
            Thread.Sleep(1);
        }
    }
}
