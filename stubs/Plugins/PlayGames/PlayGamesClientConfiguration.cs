// Stand-in of the Play Games plug-in's client configuration and its builder.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public bool IsRequiringGooglePlus { get; private set; }

        public class Builder
        {
            bool requireGooglePlus;

            /// <summary>
            /// Only records the flag, and nothing in this stub reads it; the plug-in's builder adds
            /// the Google+ scope to sign-in.
            /// </summary>
            public Builder RequireGooglePlus()
            {
                requireGooglePlus = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsRequiringGooglePlus = requireGooglePlus };
            }
        }
    }
}
