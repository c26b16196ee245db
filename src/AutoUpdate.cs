/// <summary>
/// The server's channel codes, indexed by MyNetCheck.unitychannelcode (1 QIHOO360 … 7 BAIDU, 8 China Telecom,
/// 9 China Unicom, 10 China Mobile).
/// </summary>
public static class AutoUpdate
{
	public static string[] ChannleType = { "1001", "2002", "2003", "2004", "2005", "2006", "2007", "2001", "2010", "2011", "2012" };
}
