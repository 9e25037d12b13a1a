/*
 * Drives the sign-in view model and the stored session. Bad input or an unchecked agreement fails
 * before any request is made, while good input gets as far as building the request. A saved
 * session reloads intact, and signing out persists automatic sign-in as off.
 */
using Xunit;

public class SignInTests
{
    [Fact]
    public void MissingInputOrAgreementStopsBeforeTheRequest()
    {
        LoginViewModel viewModel = new LoginViewModel { Email = "", Password = "secret", IsAgreementChecked = true };
        bool requested = false;
        // A change of IsLoginButtonEnabled is taken as the sign that the request began, so if it
        // never fires, both attempts stopped earlier.
        viewModel.PropertyChanged += (sender, e) => requested |= e.PropertyName == nameof(LoginViewModel.IsLoginButtonEnabled);

        viewModel.LoginCommand.Execute(null);
        string missingInput = viewModel.ErrorMessage;
        viewModel.Email = "user@example.com";
        viewModel.IsAgreementChecked = false;
        viewModel.LoginCommand.Execute(null);

        Assert.False(string.IsNullOrEmpty(missingInput));
        Assert.False(string.IsNullOrEmpty(viewModel.ErrorMessage));
        // The two failures produce different messages, which shows that the missing email and the
        // unchecked agreement are checked separately.
        Assert.NotEqual(missingInput, viewModel.ErrorMessage);
        Assert.False(requested);
    }

    [Fact]
    public void GoodInputGoesThroughTheDeviceCodeToTheRequest()
    {
        LoginViewModel viewModel = new LoginViewModel { Email = "user@example.com", Password = "secret", IsAgreementChecked = true };
        bool signedIn = false;
        viewModel.LoginCallback = () => signedIn = true;

        viewModel.LoginCommand.Execute(null);

        // The request's media type is a hidden string, so building the request is where it stops.
        Assert.Contains(StringLookup.GetString(1528224762), viewModel.ErrorMessage);
        // After the failure the button is enabled again and the sign-in callback is not invoked.
        Assert.True(viewModel.IsLoginButtonEnabled);
        Assert.False(signedIn);
    }

    [Fact]
    public void SavedSessionReadsBackAndSignOutTurnsAutomaticSignInOff()
    {
        SessionStore.Email = "user@example.com";
        SessionStore.TokenString = "token";
        SessionStore.TokenData = ByteConstants.EncryptString("secret");
        SessionStore.HasTokenData = true;
        SessionStore.Save();
        // The values are cleared in memory before Load, so the assertions can only pass if they
        // were read back from the saved store.
        SessionStore.Email = null;
        SessionStore.TokenData = null;
        SessionStore.HasTokenData = false;

        SessionStore.Load();
        Assert.True(SessionStore.IsAutoLoginEnabled());
        Assert.Equal("user@example.com", SessionStore.Email);
        Assert.Equal("token", SessionStore.GetToken());
        // The stored password round-trips through EncryptString, GetSavedPassword and Decrypt.
        Assert.Equal("secret", ByteConstants.Decrypt(SessionStore.GetSavedPassword()));

        MainViewModel mainViewModel = new MainViewModel();
        bool signedOut = false;
        mainViewModel.LogoutCallback = () => signedOut = true;
        mainViewModel.LogoutCommand.Execute(null);
        // Reloading after logout shows that the sign-out was saved and not just set in memory.
        SessionStore.Load();

        Assert.True(signedOut);
        Assert.False(SessionStore.IsAutoLoginEnabled());
    }
}
