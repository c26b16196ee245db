/// <summary>
/// Removes a timed effect override from its table when the override's time is up.
/// </summary>
public class NTCancelEffectOverride : NTCommand
{
	private TableInternal m_Table;
	private EffectBinding m_Binding;

	public NTCancelEffectOverride(TableInternal table, EffectBinding binding)
	{
		m_Table = table;
		m_Binding = binding;
	}

	public override void Execute()
	{
		m_Table.RemoveOverride(m_Binding);
	}
}
