/*
 * A command that, when executed, calls Timeout on the BuffsComponent given to its constructor.
 */
using UnityEngine;

public class Command_CancelBuff : NTCommand
{
	protected BuffsComponent Buff;
	
	public Command_CancelBuff(BuffsComponent inComp)
	{
		Buff = inComp;
	}
	
	public override void Execute()
	{
		Buff.Timeout();
	}

}
