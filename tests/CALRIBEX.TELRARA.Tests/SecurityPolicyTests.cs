using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Claim;
using CALRIBEX.TELRARA.Security.KeyIssuer;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Access policies, key issuer choice and the permission context.
    /// </summary>
    [Collection("Application")]
    public partial class SecurityTests
    {
        /// <summary>
        /// Constructing any access policy first builds AccessPolicy.FullAccess, which asks the
        /// model store (the mapping store's value retriever) for the format handlers.
        /// </summary>
        static SecurityTests()
        {
            TestApplication.EnsureStarted();

            // A mapping store that is already configured is kept. One is added only when missing.
            if (Application.Configuration.MappingStore == null)
            {
                Application.Configuration.MappingStore = new MappingStoreConfiguration
                {
                    Adapter = new MappingStoreAdapterConfiguration { ValueRetrieverType = typeof(MappingStoreValueRetriever) }
                };
            }
        }

        /// <summary>
        /// Empty types that serve only as keys in the policies.
        /// </summary>
        public class Document { }
        public class Invoice { }

        /// <summary>
        /// Everything is allowed and Delete is denied policy-wide, but Document has its own entry
        /// that denies only Update.
        /// </summary>
        private class EditorPolicy : Security.AccessPolicy.AccessPolicy
        {
            protected override void Set()
            {
                AllowAll(AuthorizationLevel.FullControl);
                DenyAll(AuthorizationLevel.Delete);
                // This type-level deny sits next to the policy-wide Delete deny, which still holds
                // for Document.
                Set<Document>().Deny(AuthorizationLevel.Update);
            }
        }

        private class ReaderPolicy : Security.AccessPolicy.AccessPolicy
        {
            protected override void Set()
            {
                AllowAll(AuthorizationLevel.Select);
            }
        }

        [Fact]
        public void PolicyDeniesBeforeItAllowsAndAPolicyWideDenyHoldsForATypeWithItsOwnEntry()
        {
            IAccessPolicy policy = new EditorPolicy();

            Assert.False(policy.IsAuthorized(typeof(Document), AuthorizationLevel.Update));
            Assert.False(policy.IsAuthorized(typeof(Document), AuthorizationLevel.Delete));
            Assert.False(policy.IsAuthorized(typeof(Invoice), AuthorizationLevel.Delete));
            Assert.True(policy.IsAuthorized(typeof(Invoice), AuthorizationLevel.Update));
        }

        [Fact]
        public void MultiplePolicyPassesWhenAnyInnerPolicyPasses()
        {
            // Passes when any inner policy allows the request. Document Update fails because
            // Editor denies it and Reader never grants Update.
            IAccessPolicy policy = new MultipleAccessPolicyPolicy(new IAccessPolicy[] { new ReaderPolicy(), new EditorPolicy() });

            Assert.True(policy.IsAuthorized(typeof(Document), AuthorizationLevel.Select));
            Assert.True(policy.IsAuthorized(typeof(Invoice), AuthorizationLevel.Update));
            Assert.False(policy.IsAuthorized(typeof(Document), AuthorizationLevel.Update));
        }

        [Fact]
        public void ContextRefusesWhatAClaimDeniesThoughThePolicyAllowsIt()
        {
            var info = new AuthenticationInformation { UserPolicy = new EditorPolicy() };
            // The claim is applied per object through the context's Pointer.
            var context = new PermissionContext(info, new IClaim[] { new LockedAccountClaim() });

            // A locked account makes the claim hold: Reset is refused, Close is not.
            context.Pointer = new Pointer(new Account { IsLocked = true });
            Assert.False(context.IsAuthorized("Reset", AuthorizationLevel.Execute));
            Assert.True(context.IsAuthorized("Close", AuthorizationLevel.Execute));

            // On an unlocked account the claim does not hold, so the policy alone decides.
            context.Pointer = new Pointer(new Account { IsLocked = false });
            Assert.True(context.IsAuthorized("Reset", AuthorizationLevel.Execute));
        }

        private class FirstIssuer : IKeyIssuer
        {
            /// <summary>
            /// The issuers authenticate nothing. Only which issuer is picked is tested.
            /// </summary>
            public AuthenticationInformation Authenticate(RawToken token) => null;
        }

        private class SecondIssuer : IKeyIssuer
        {
            public AuthenticationInformation Authenticate(RawToken token) => null;
        }

        [Fact]
        public void TokenGoesToTheIssuerItNames()
        {
            var issuers = new Dictionary<string, Type> { { "apikey", typeof(FirstIssuer) }, { "basic", typeof(SecondIssuer) } };

            // The issuer is chosen by the token's scheme, and "Basic" matches the "basic" entry.
            Assert.IsType<SecondIssuer>(KeyIssuers.GetIssuer(issuers, new RawToken("Basic dXNlcjpwYXNz")));
            Assert.IsType<FirstIssuer>(KeyIssuers.GetIssuer(issuers, new RawToken("apikey 0f3a")));
            // An unknown scheme gets no issuer.
            Assert.Null(KeyIssuers.GetIssuer(issuers, new RawToken("Bearer 0f3a")));
            // Credentials are the text after the scheme and its space.
            Assert.Equal("dXNlcjpwYXNz", KeyIssuers.GetCredentials(new RawToken("Basic dXNlcjpwYXNz")));
        }
    }
}
