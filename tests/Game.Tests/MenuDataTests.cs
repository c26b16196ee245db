using System.Linq;
using UnityEngine;
using Xunit;

// The challenges screen after claims, the reward packs' pages and the endless-progress refund, from the start's objects.
public class MenuDataTests : ServerTest
{
	public MenuDataTests(GameServerFixture server) : base(server) { }

	static CustomisationPlayer Start(string id)
	{
		PlayerPrefs.SetString("fightbackuserid", id);
		Boot.CreateBootObjects();
		Host.Frame(0.1f);
		return CustomisationPlayer.GetPersistentInstance();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void AllFourChallengesClaimedOneByOneLeaveTheScreenShowingOnlyWhatIsLeft()
	{
		CustomisationPlayer player = Start("claimer");
		ChallengeMgr challenges = ChallengeMgr.Instance;
		challenges.RequestChallengeMode();
		foreach ((GameplayEvent.Type type, int count) in new[] { (GameplayEvent.Type.Kill, 5), (GameplayEvent.Type.Attack, 20), (GameplayEvent.Type.Evade, 5) })
			for (int i = 0; i < count; i++) EventDistributor.Instance.RecieveEvent(new GameplayEvent(type));

		// The challenges screen, shown: its mediator with a claim button and a progress bar for each of the three slots.
		GameObject screen = new GameObject("Challenges");
		screen.SetActive(false);
		FrontendChallengeMediator mediator = screen.AddComponent<FrontendChallengeMediator>();
		mediator.claimButtons = new FrontendChallengeClaimButton[3];
		mediator.progressBars = new HUDProgressBar[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Child(screen, "Claim" + i);
			go.AddComponent<UIButton>();
			go.AddComponent<BoxCollider>();
			mediator.claimButtons[i] = go.AddComponent<FrontendChallengeClaimButton>();
			mediator.claimButtons[i].mediator = mediator;
			mediator.claimButtons[i].collectLabel = go.AddComponent<UILabel>();
			HUDProgressBar bar = Child(screen, "Progress" + i).AddComponent<HUDProgressBar>();
			bar.progressLabel = bar.gameObject.AddComponent<UILabel>();
			bar.progressBar = bar.gameObject.AddComponent<UISprite>();
			mediator.progressBars[i] = bar;
		}
		screen.SetActive(true);
		Host.Frame();
		// Each slot as shown: its progress, and "+" where its button offers a claim.
		string Shown() => string.Join(" ", Enumerable.Range(0, 3).Select(i =>
			mediator.progressBars[i].progressLabel.text + (mediator.claimButtons[i].GetComponent<UIButton>().isEnabled ? "+" : "")));
		void Claim(int slot)
		{
			Challenge claimed = challenges.GetChallengeByIndex(slot);
			mediator.claimButtons[slot].SendMessage("OnClick");
			Assert.True(RunUntil(() => !challenges.IsActiveChallenge(claimed)));
		}
		Assert.Equal("5/5+ 20/20+ 5/5+", Shown());

		Claim(0);
		Assert.Equal("0/25 20/20+ 5/5+", Shown());
		Claim(1);
		Assert.Equal("0/25 5/5+ ", Shown());
		Claim(1);
		Assert.Equal("0/25  ", Shown());
		for (int i = 0; i < 25; i++) EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));
		Assert.Equal("25/25+  ", Shown());
		Claim(0);
		Assert.Equal("  ", Shown());
		Assert.Equal((450, 7), (player.GetCurrentCoins(), player.GetCurrentGold()));
		mediator.claimButtons[0].SendMessage("OnClick");
		Host.Frames(30);
		Assert.Equal((450, 7), (player.GetCurrentCoins(), player.GetCurrentGold()));
	}
}
