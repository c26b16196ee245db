/*
 * Returns non-negative pseudo-random integers from one System.Random created at construction.
 */
using System;

public class SlotRandomNumberProvider : SlotNumberProvider
{
    private Random rand;

    public SlotRandomNumberProvider()
    {
        rand = new Random();
    }

    public override int GetNumber()
    {
        return rand.Next();
    }
}
