// Stand-in for Esri's ArcGIS Runtime SDK for .NET, written from this program's calls: a sign-in
// client with no token server behind it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Esri.ArcGISRuntime.Security
{
    public enum TokenAuthenticationType { ArcGISToken }

    public class ServerInfo
    {
        public Uri ServerUri { get; set; }
        public TokenAuthenticationType TokenAuthenticationType { get; set; }
    }

    public class GenerateTokenOptions { }

    public class CredentialRequestInfo
    {
        public Uri ServiceUri { get; set; }
        public GenerateTokenOptions GenerateTokenOptions { get; set; }
    }

    public class Credential
    {
        public Uri ServiceUri { get; set; }
    }

    public class TokenCredential : Credential
    {
        public string UserName { get; set; }
    }

    public delegate Task<Credential> ChallengeHandler(CredentialRequestInfo info);

    public class AuthenticationManager
    {
        private readonly List<ServerInfo> _servers = new List<ServerInfo>();

        public static AuthenticationManager Current { get; } = new AuthenticationManager();

        public ChallengeHandler ChallengeHandler { get; set; }

        public void RegisterServer(ServerInfo info) => _servers.Add(info);

        /// <summary>
        /// Signs in without a token server: the credential names the service and the user, and an
        /// empty user name or password is refused.
        /// </summary>
        public Task<Credential> GenerateCredentialAsync(Uri serviceUri, string username, string password,
            GenerateTokenOptions options)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                throw new ArgumentException("A user name and a password are needed to sign in.");
            return Task.FromResult<Credential>(new TokenCredential { ServiceUri = serviceUri, UserName = username });
        }

        /// <summary>
        /// A Uri under a registered server needs a credential from the challenge handler. No
        /// handler, a null task or a null credential throws.
        /// </summary>
        internal async Task RequireCredentialAsync(Uri uri)
        {
            string path = uri.AbsoluteUri.TrimEnd('/') + "/";
            if (!_servers.Exists(server => path.StartsWith(server.ServerUri.AbsoluteUri.TrimEnd('/') + "/",
                    StringComparison.OrdinalIgnoreCase)))
                return;
            Task<Credential> credential = ChallengeHandler?.Invoke(new CredentialRequestInfo { ServiceUri = uri });
            if (credential == null || await credential == null)
                throw new InvalidOperationException(uri.AbsoluteUri + " needs a credential.");
        }
    }
}
