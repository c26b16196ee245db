// The store channel codes kept in PlayerPrefs "fightbackpackagename" (indexes into the ChannleType arrays);
// the numbers are MyNetCheck.GetPackageNameInLogo's.
public enum ChannelTypeName
{
	QIHU360Name = 1,
	MINmae = 2,
	NearmeName = 3,
	UCNmae = 4,
	DownjoyName = 5,
	WDJName = 6,
	BAIDUName = 7,
}
