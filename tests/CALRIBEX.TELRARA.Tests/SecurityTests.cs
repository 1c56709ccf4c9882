using System;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Claim;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public partial class SecurityTests
    {
        public class Account
        {
            public bool IsLocked { get; set; }
            public string Name { get; set; }
            public void Reset() { }
            public void Close() { }
        }

        /// <summary>
        /// Holds for locked accounts: their name cannot be written and Reset cannot run.
        /// </summary>
        private class LockedAccountClaim : Claim<Account>
        {
            public override bool Validate(IContentPointer pointer)
            {
                // Reached only for Account objects here. CanApply on a string pointer returns
                // false without throwing.
                return ((Account)pointer.GetWorkingObject()).IsLocked;
            }

            protected override void Set(IContentPointer pointer, EnvironmentPermissionConfigurator<Account> profile)
            {
                // A Write deny on Name refuses Update but not Select. Only Reset is refused, not
                // Close, and Delete stays allowed.
                profile.Deny(AuthorizationLevel.Write, i => i.Name).DenyMethod(i => i.Reset());
            }
        }

        private class Pointer : IContentPointer
        {
            private readonly object _instance;
            public Pointer(object instance) { _instance = instance; }
            public bool IsStored => true;
            public bool IsCollectionPointer => false;
            public Guid Identifier => Guid.Empty;
            public object GetWorkingObject() => _instance;
        }

        [Fact]
        public void ClaimDeniesOnlyItsMembersAndOnlyWhereItHolds()
        {
            IClaim claim = new LockedAccountClaim();

            Assert.False(claim.CanApply(new Pointer(new Account { IsLocked = false })));
            Assert.False(claim.CanApply(new Pointer("not an account")));

            var locked = new Pointer(new Account { IsLocked = true });
            Assert.True(claim.CanApply(locked));

            var permission = new EnvironmentPermission();
            claim.Apply(locked, permission);

            Assert.True(permission.IsDenied("Name", AuthorizationLevel.Update));
            Assert.False(permission.IsDenied("Name", AuthorizationLevel.Select));
            Assert.True(permission.IsDenied("Reset", AuthorizationLevel.Execute));
            Assert.False(permission.IsDenied("Close", AuthorizationLevel.Execute));
            Assert.False(permission.IsDenied(AuthorizationLevel.Delete));
        }

        [Fact]
        public void PasswordHashChecksOnlyTheSamePassword()
        {
            var validator = new HashPasswordValidator();
            Password hashed = validator.HashPassword("correct horse");

            Assert.True(validator.CheckPassword("correct horse", hashed.PasswordHash, hashed.Salt));
            Assert.False(validator.CheckPassword("correct hose", hashed.PasswordHash, hashed.Salt));
            // Each hash gets a new salt, so hashing the same password twice gives different salts.
            Assert.NotEqual(hashed.Salt, validator.HashPassword("correct horse").Salt);
        }
    }
}
