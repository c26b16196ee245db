/*
 * Abstract source of SlotMachine instances; subclasses decide how each is configured.
 */
using UnityEngine;

public abstract class SlotMachineFactory
{
    public abstract SlotMachine GetSlotMachine();
}
