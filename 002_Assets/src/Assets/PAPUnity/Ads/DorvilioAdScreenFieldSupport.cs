/*
 * Gathers the ad screen configuration keys as string constants in a static class, and each value
 * spells out its own member name exactly.
 */
namespace Dorvilio {
	public static class DorvilioAdScreenConfigField
	{
		/// <summary>
		/// Being const, each value is copied into referencing code when it compiles, so changing
		/// one needs that code rebuilt.
		/// </summary>
		public const string SetBackButtonDisabled = "SetBackButtonDisabled";
		public const string SetShouldAllowMute = "SetShouldAllowMute";
		public const string SetDefaultSkipTime = "SetDefaultSkipTime";
		public const string SetShouldAllowSkip = "SetShouldAllowSkip";
		public const string SetShouldConfirmSkip = "SetShouldConfirmSkip";
		public const string SetSkipConfirmMessage = "SetSkipConfirmMessage";
		public const string SetSkipConfirmYesLabel = "SetSkipConfirmYesLabel";
		public const string SetSkipConfirmNoLabel = "SetSkipConfirmNoLabel";
		public const string SetSkipTimerMessage = "SetSkipTimerMessage";
		public const string SetIncentiveMessage = "SetIncentiveMessage";
	}

}
