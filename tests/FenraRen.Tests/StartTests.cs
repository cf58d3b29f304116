/*
 * Drives the app through AppDriver and checks its rendered screen text: a fresh start shows the
 * login form, while a start on a data directory that already holds saved retailer info skips login
 * and opens the home view.
 */
using FenraRen.Host;
using BRILEREL.JSONRootObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenraRen.Tests
{
    /// <summary>
    /// Tests run one at a time because the second test reads the static GlobalClass.Retailer_code,
    /// which a concurrently started app could change.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsLogin()
        {
            using var app = AppDriver.Start();
            var screen = app.Screen();
            Assert.Contains("{txtUserName \"User Name\": }", screen);
            Assert.Contains("{txtPassword \"Password\": }", screen);
            Assert.Contains("[Forgot Password?]", screen);
            Assert.Contains("[Forgot User Name / Password?]", screen);
        }

        [Fact]
        public void SavedRetailerOpensMainMenu()
        {
            // A unique directory per run keeps older saved retailers from turning this into a
            // login-free start, and the finally block deletes it.
            var dir = Path.Combine(Path.GetTempPath(), "fenraren-test-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The app is started on dir before the retailer is saved; both are disposed before
                // the restart, which must find that saved row.
                using (AppDriver.Start(dataDir: dir))
                using (var db = new CreateNewDB())
                    db.Save_User_Info(new clsAuthenticate_Retailer { Obritia_retailer_cd = "100001", Retailer_nm = "Retailer One", BR_CD = "B1" });
                using var app = AppDriver.Start(dataDir: dir);
                var screen = app.Screen();
                Assert.Contains("HomeView", screen);
                Assert.DoesNotContain("txtPassword", screen);
                // The restart must load the saved code into the global state.
                Assert.Equal("100001", GlobalClass.Retailer_code);
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
