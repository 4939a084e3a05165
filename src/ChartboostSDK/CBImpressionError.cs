namespace ChartboostSDK
{
	/// <summary>
	/// A CBImpressionError describes an error that can occur while loading or showing a Chartboost ad.
	/// </summary>
	public enum CBImpressionError
	{
		Internal,							// Internal error
		InternetUnavailable,				// There is no Internet connection
		TooManyConnections,					// There are too many pending requests
		WrongOrientation,					// An activity is unable to show content because of conflicting orientation flag values. Will be deprecated
		FirstSessionInterstitialsDisabled,	// User prevented from seeing Chartboost ad because it's their first time using the game
		NetworkFailure,						// Network ad request failure
		NoAdFound,							// No ad found to show or cache
		/// <summary>
		/// Explicit value 8 leaves 7 unused, so the following members are 9 and up. The numbers
		/// must match the values the native SDK reports, so members must not be reordered or
		/// inserted.
		/// </summary>
		ImpressionAlreadyVisible = 8,		// An ad is already showing
		NoHostActivity,						// Chartboost SDK requires an activity to present ads, but none was found. This error is usually addressed by following Chartboost SDK integration instructions
		UserCancellation,					// User canceled the impression experience, usually by pressing the back button
		InvalidLocation,					// Invalid location parameter (deprecated)
		VideoUnAvailable,					// Video is unavailable
		VideoIdMissing,						// Video Id is missing
		ErrorPlayingVideo,					// Error playing video
		InvalidResponse,					// Invalid response
		AssetsDownloadFailure,				// Error downloading assets
		ErrorCreatingView,					// Error creating view
		ErrorDisplayingView,				// Error displaying view
	}
}
