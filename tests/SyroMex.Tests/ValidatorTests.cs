using Xunit;

namespace SyroMex.Tests
{
    // Activation: the Register dialog and the start-up check accept only a key made for the email
    public class ValidatorTests
    {
        /// <summary>
        /// Empty, three-group and five-group keys all fail for this email, and a malformed email
        /// fails even with a five-group key.
        /// </summary>
        [Theory]
        [InlineData("someone@example.com", "")]
        [InlineData("someone@example.com", "22222-22222-22222")]
        [InlineData("someone@example.com", "22222-22222-22222-22222-22222")]
        [InlineData("a@b.", "22222-22222-22222-22222-22222")]
        public void RefusesKeysThatDoNotBelongToTheEmail(string email, string key)
        {
            Assert.False(Validator.ValidateKey(email, key));
        }
    }
}
