/*
 * Drives the platform SDK example through ConsolePlayer commands and checks the text it prints.
 * Play gives each test a fresh start: it resets the player, clears static non-public fields of
 * MonoBehaviour types named ...Example, builds the example with Host.BuildHsp and returns all
 * output. Screens.After cuts that output at a command's prompt. Commands click controls by label
 * or index, select options and type into numbered controls, answer alerts and press keys, and each
 * \\n is a literal backslash and n as printed. The paid tests switch HSPPayment to paid and switch
 * it back in finally.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The platform SDK example program as `example -- hsp` builds it, driven through its screens.
/// </summary>
public class HspExampleTests
{
	/// <summary>
	/// Signs in from the Core screen and returns to the main menu, where the SDK info pane shows.
	/// </summary>
	private const string Login = "click Core\nclick Login\nclick Back to main\n";
	/// <summary>
	/// Signs in through option 1 of control 5 and control 6 instead of the Login button; the social
	/// test's comment ties this login to member 1001.
	/// </summary>
	private const string LoginGree = "click Core\nselect 5 1\nclick 6\nclick Back to main\n";
	// The main menu's tenth control, the coin screen's button.
	private const string CoinScreen = "click 10\n";

	/// <summary>
	/// Builds the example on a fresh player, plays the commands, returns the output.
	/// </summary>
	private static string Play(string commands)
	{
		ConsolePlayer.Reset();
		// A fresh start of the program: the screens' static panes and held objects start empty again.
		foreach (Type screen in typeof(HSPExample).Assembly.GetTypes())
			if (screen.Name.EndsWith("Example") && typeof(MonoBehaviour).IsAssignableFrom(screen))
				foreach (FieldInfo field in screen.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
					field.SetValue(null, field.FieldType == typeof(string) ? string.Empty : null);
		// Built after the clearing, so the screens start from the emptied fields.
		Host.BuildHsp();
		StringWriter output = new StringWriter();
		ConsolePlayer.Run(new StringReader(commands), output);
		return output.ToString();
	}

	[Fact]
	public void LoginShowsTheMemberAndTheMenuPaneTheSdkInfo()
	{
		string output = Play(Login);
		Assert.Contains("[Is Loggend in] : True", output);
		// Any digit is accepted after 100.
		Assert.Matches(@"\[Member No\] : 100\d", output);
		// The menu pane is checked only in the output that follows the return to main.
		string menu = Screens.After(output, "> click Back to main");
		Assert.Contains("[Launching address] : http://localhost/launching", menu);
		Assert.Contains("[HSP Unity SDK version] : 1.5.0", menu);
		Assert.Contains("[Game No] : 10289", menu);
	}

	[Fact]
	public void LogoutThenWithdrawSignsOutAndTheNextLoginIsANewMember()
	{
		// The first Logout finds nobody signed in, and the second, after a Login, shows False. The
		// withdraw after the second Login names member 1004.
		string output = Play("click Core\nclick Logout\nclick Login\nclick Logout\nclick Login\nclick Withdraw\\n account\nclick Login\n");
		Assert.Contains("[Message] : No member is logged in.", output);
		Assert.Contains("[Is Loggend in] : False", output);
		Assert.Contains("Member 1004 withdrew.", output);
	}

	[Fact]
	public void MappingAnAccountOfAnotherMemberNeedsOverwrite()
	{
		// Option 1 of control 8 maps the device to member 1001. Y in control 10 lets the second
		// mapping move it to member 1004, which the login through control 5's option 2 then shows.
		string output = Play("click Core\nclick Login\nselect 8 1\nclick Mapping account\ntype 10 Y\nclick Mapping account\nselect 5 2\nclick 6\n");
		Assert.Contains("layer7.device is mapped to member 1001.", output);
		Assert.Contains("[Code] : 1004", output);
		Assert.Contains("layer7.device is mapped to member 1004.", output);
		Assert.Contains("[Member No] : 1004", Screens.After(output, "> click 6"));
	}

	[Fact]
	public void ServicePropertiesShowTheTermsPages()
	{
		// Needs no sign-in.
		string output = Play("click Core\nclick Load service\\n properties\n");
		Assert.Contains("[Smart Terms URL] : http://localhost/terms", output);
		Assert.Contains("[Personal Info Collection URL] : http://localhost/personal-info", output);
	}

	[Fact]
	public void ReportedNicknameGenderAndWordsShowInTheNextLoads()
	{
		// Texts go into controls 12, 15 and 18 before each report, and 1004 goes into control 8
		// for the detail load.
		string output = Play(Login + "click Profile\nclick Load MyProfile\ntype 12 Neo\nclick Report nickname\ntype 15 f\nclick Report gender\n"
			+ "type 18 sunny\nclick Report today\\n word\nclick Load MyProfile\ntype 8 1004\nclick Load detail profile\n");
		Assert.Contains("[Nickname] : Neo", Screens.After(output, "> click Load MyProfile"));
		string detail = Screens.After(output, "> click Load detail profile");
		// The typed f is shown as FEMALE.
		Assert.Contains("[Gender] : FEMALE", detail);
		Assert.Contains("[Today word] : sunny", detail);
	}

	[Fact]
	public void ProfileReportsNeedALoadedProfileAndText()
	{
		// A report before any load is refused. After the load, empty texts refuse both reports,
		// and an image load with no url is refused.
		string output = Play(Login + "click Profile\nclick Report nickname\nclick Load MyProfile\nclick Report nickname\nclick Report today\\n word\nclick Load profile\\n image\n");
		Assert.Contains("LoadMyProfile must be called.", output);
		Assert.Contains("Nickname is empty.", output);
		Assert.Contains("Today words is empty.", output);
		Assert.Contains("url is empty.", output);
	}

	[Fact]
	public void UploadedProfileImageIsLoadedFromItsFileUrl()
	{
		string output = Play(Login + "click Profile\nclick Load MyProfile\nclick Upload profile\\n image\nclick Load MyProfile\n");
		string loaded = Screens.After(output, "> click Load MyProfile");
		// The thumbnail is a file URL ending in the member's number, 1004, and the image is 32x32.
		Assert.Matches(@"\[Thumbnail URL\] : file:///\S+/1004_thumb.png", loaded);
		Assert.Contains("32x32", loaded);
	}

	[Fact]
	public void LoadProfilesListsTheKnownMembers()
	{
		// Controls 3 and 5 hold 1002 and 77. Only 1002 is known, so the count is 1, and the detail
		// load of 77 reports no such member.
		string output = Play(Login + "click Profile\ntype 3 1002\ntype 5 77\nclick Load profile\ntype 8 77\nclick Load detail profile\n");
		Assert.Contains("[Total count] : 1\\n[Member No] : 1002\\n[Nickname] : Bea", output);
		Assert.Contains("[Message] : No member 77.", Screens.After(output, "> click Load detail profile"));
	}

	[Fact]
	public void ReportedScoreIsRankedInTheQueries()
	{
		// A query before LoadRanking is refused. After a score of 1000 is reported and the ranking
		// loaded, the query over all places it second behind 1200, and the friend query places it
		// first.
		string output = Play(Login + "click Ranking\nclick Query\\n score with all\nclick Load\\n ranking info\ntype 4 1000\nclick Report\\n ranking score\n"
			+ "click Load\\n ranking\nclick Query\\n score with all\nclick Query score\\n with friend\n");
		Assert.Contains("LoadRanking must be called.", output);
		Assert.Contains("[Representing ranking factor] : 0", output);
		Assert.Contains("[My grade] : 2\\n[My score] : 1000\\n[Grade] : 1\\n[Score] : 1200", Screens.After(output, "> click Query\\n score with all"));
		Assert.Contains("[My grade] : 1\\n[My score] : 1000\\n[Grade] : 1\\n[Score] : 1000\\n[Member No] : 1004\\n\\n\"", Screens.After(output, "> click Query score\\n with friend"));
	}

	[Fact]
	public void PurchaseAnswersUnpaidAndNothingIsDelivered()
	{
		// hsp.banana.10 goes into control 3 and control 4 buys it. Being unpaid (2001), nothing is
		// delivered, and the product list has two entries but no hsp.spring.2014.
		string output = Play(Login + "click Purchase\ntype 3 hsp.banana.10\nclick 4\nclick Request\\n item delivery\nclick Request\\n product info\n");
		Assert.Contains("[Code] : 2001", output);
		Assert.Contains("hsp.banana.10 was not paid; nothing is delivered.", output);
		Assert.Contains("[Total count] : 0", output);
		string products = Screens.After(output, "> click Request\\n product info");
		Assert.Contains("[Total count] : 2", products);
		Assert.DoesNotContain("hsp.spring.2014", products);
	}

	[Fact]
	public void PaidPurchaseIsDeliveredOnRequest()
	{
		// This switch is shared by the whole program, so it is reset in finally and later tests
		// run unpaid.
		HSPPayment.SetPaidForTest(true);
		try
		{
			string output = Play(Login + "click Purchase\ntype 3 hsp.set.1\nclick 4\nclick Request\\n item delivery\n");
			string delivery = Screens.After(output, "> click Request\\n item delivery");
			// hsp.set.1 delivers two items, banana and ticket.
			Assert.Contains("[Total count] : 2", delivery);
			Assert.Contains("[Item ID] : banana", delivery);
			Assert.Contains("[Item ID] : ticket", delivery);
		}
		finally
		{
			HSPPayment.SetPaidForTest(false);
		}
	}

	[Fact]
	public void GoogleProductInfoAnswersTheAskedProduct()
	{
		// Needs no sign-in.
		string output = Play("click Purchase\nclick Request Google\\n product info\n");
		Assert.Contains("[Product ID] : hsp.banana.10\\n[Title] : Banana x10", output);
		Assert.Contains("[Price] : 1.99USD", output);
	}

	[Fact]
	public void PromotionIsShownLaunchedAndClosedWhenCompleted()
	{
		// Before Check promotion, the promotion is refused. After it, promotion 501 is ONEONONE
		// and opens its event and list pages, Complete sets the state back to NONE, and Send
		// Custom Data reports level 5 for member 1004.
		string output = Play(Login + "click CGP(Promotion)\nclick Launch\\n promotion\nclick 4\nclick Check promotion\nclick 4\nclick Launch\\n promotion\n"
			+ "click Launch\\n promotion(web)\nclick Complete\\n promotion\nclick Check promotion\nclick Send\\n Custom Data\n");
		Assert.Contains("Not exist promotion info", output);
		Assert.Contains("CheckPromotion must be called.", output);
		// None of these steps may print an exception.
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("[Shape type] : NONE\\n[Promotion state] : ONEONONE", output);
		Assert.Contains("[Promotion ID] : 501", output);
		Assert.Contains("Opened: Promotion 501: http://localhost/cgp/501/event", output);
		Assert.Contains("Opened: Promotion list: http://localhost/promotion/list", output);
		Assert.Contains("[Shape type] : NONE\\n[Promotion state] : NONE", Screens.After(output, "> click Check promotion"));
		Assert.Contains("LEVEL of member 1004 is 5.", output);
	}

	[Fact]
	public void SocialFindsMembersIdsAndFriends()
	{
		// Control 3 looks up member 1002 by a facebook id, control 6 finds the id of member 1003,
		// and 1 goes into control 10 before the friends are loaded.
		string output = Play(LoginGree + "pause\nresume\nclick Social Service\ntype 3 fb.bea\nclick 4\ntype 6 1003\nclick 7\ntype 10 1\nclick Load\\n friends\n");
		Assert.Contains("[IDP ID] : fb.bea\\n[Member No] : 1002", output);
		Assert.Contains("[Member No] : 1003\\n[IDP ID] : gp.ken", output);
		string friends = Screens.After(output, "> click Load\\n friends");
		// The re-login on resume keeps the GREE member 1001, whose friends these are.
		Assert.Contains("1 of 2 facebook friends.", friends);
		Assert.Contains("[Nickname] : Ken", friends);
		Assert.DoesNotContain("[Nickname] : Bea", friends);
	}

	[Fact]
	public void UiViewsOpenAndTheTermsAlertIsAnswered()
	{
		// Option 1 of control 2 opens the FAQ. A URL in control 5 opens the web view and an empty
		// one fails. Yes to the terms alert gives agree True, and Joga without a sign-in gives
		// NOT_LOGGED_IN.
		string output = Play("click UI/Web view\nselect 2 1\nclick Launch UI view\ntype 5 http://localhost/page\nclick Launch web view\ntype 5 \nclick Launch web view\n"
			+ "click Launch alert view\\n with Toast terms\nanswer yes\nclick Launch\\n Joga web view\n");
		Assert.Contains("Opened: supports.faq: http://localhost/support/faq", output);
		Assert.Contains("Opened: Web view (HSP web view): http://localhost/page", output);
		Assert.Contains("Failed to launch web view.", output);
		Assert.Contains("Alert \"Terms of use\"", output);
		Assert.Contains("[Is agree?] : True", output);
		Assert.Contains("[Joga result] : NOT_LOGGED_IN", output);
	}

	[Fact]
	public void CoinChargeIsUnpaidAndUsePastTheBalanceIsRefused()
	{
		// Unpaid, the charge of 100 adds nothing (2002), so using 200 is refused against a balance
		// of 0.
		string output = Play(Login + CoinScreen + "click Charge coin\nclick Use coin\nclick Query\\n coin balances\n");
		Assert.Contains("The charge of 100 was not paid.", output);
		Assert.Contains("[Code] : 2002", output);
		Assert.Contains("Balance 0 is short of 200.", output);
		Assert.Contains("[Total charge balance] : 0", Screens.After(output, "> click Query\\n coin balances"));
	}

	[Fact]
	public void PaidCoinChargesAreUsedAndTheBalanceFalls()
	{
		HSPPayment.SetPaidForTest(true);
		try
		{
			// Three paid charges of 100 and one use of 200 leave 3 × 100 − 200 = 100 in total.
			string output = Play(Login + CoinScreen + "click Charge coin\nclick Charge coin\nclick Charge coin\nclick Use coin\nclick Query\\n coin balances\n");
			// Just after the first charge, only slot 1 holds an amount, 100.
			Assert.Contains("[Charge 1 amount] : 100\\n[Charge 2 amount] : 0", Screens.After(output, "> click Charge coin"));
			Assert.Contains("[Charge 1 amount] : 200", Screens.After(output, "> click Use coin"));
			Assert.Contains("[Total charge balance] : 100", Screens.After(output, "> click Query\\n coin balances"));
		}
		finally
		{
			HSPPayment.SetPaidForTest(false);
		}
	}

	[Fact]
	public void UtilShowsCarrierNameAndCodeAndSetsPush()
	{
		// Carrier name and code print empty, N in control 4 turns push off for member 1004, and
		// the address book has two entries with Bea first.
		string output = Play(Login + "click Util\nclick Carrier Info\ntype 4 N\nclick Set push\\n notification\nclick Address Book\n");
		Assert.Contains("[Carrier name] : \\n[Carrier code] : \\n", output);
		Assert.Contains("Push notification of member 1004 is off.", output);
		Assert.Contains("[Total count] : 2\\n[Name] : Bea", output);
	}

	[Fact]
	public void AmigoScreenReturnsToTheMenuByButtonAndEscape()
	{
		// Each way back must show the main menu's Core button.
		string output = Play("click Friend(Amigo)\nclick Back to main\nclick Friend(Amigo)\nkey Escape\n");
		Assert.Contains("Button \"Core\"", Screens.After(output, "> click Back to main"));
		Assert.Contains("Button \"Core\"", Screens.After(output, "> key Escape"));
		// Before the Escape, the reopened Amigo screen must not be the menu, so the key press is
		// what returns to it.
		Assert.DoesNotContain("Button \"Core\"", Screens.Last(Screens.After(output, "> click Friend(Amigo)").Split("> key Escape")[0]));
	}
}
