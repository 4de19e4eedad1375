/*
 * Drives OracleProfileProvider, taken from the StandIn instance shared by the collection, the way
 * ASP.NET would. A SettingsContext carries the user name and whether the user is authenticated. A
 * SettingsPropertyCollection describes two properties, Color and Visits, with their defaults. Save
 * reads a user's current values, changes them and writes them back, and the tests then read, find,
 * count and delete profiles.
 */
using System;
using System.Configuration;
using System.Web.Profile;
using Oracle.Web.Profile;
using Xunit;

namespace OracleWeb.Tests
{
    [Collection("StandIn")]
    public class ProfileTests
    {
        readonly OracleProfileProvider m_provider;

        public ProfileTests(StandIn standIn)
        {
            // The delete reaches profiles through their users' application id, so profiles of
            // other applications and the user rows themselves stay.
            m_provider = standIn.Profiles;
            // each test starts with no profiles of the application
            StandIn.Run("DELETE FROM ora_aspnet_profile WHERE userid IN (SELECT userid FROM ora_aspnet_users"
                + " WHERE applicationid = ora_aspnet_app_id('" + StandIn.Application + "', true))");
        }

        static SettingsContext User(string name, bool authenticated)
        {
            var context = new SettingsContext();
            context["UserName"] = name;
            context["IsAuthenticated"] = authenticated;
            return context;
        }

        // As ASP.NET gives the profile properties of the configuration: each says whether anonymous users may keep it.
        static SettingsAttributeDictionary AllowAnonymous()
        {
            var attributes = new SettingsAttributeDictionary();
            attributes.Add("AllowAnonymous", true);
            return attributes;
        }

        static SettingsPropertyCollection Properties(ProfileProvider provider)
        {
            var properties = new SettingsPropertyCollection();
            // Color is a string defaulting to none, and Visits is an int defaulting to 0; both are
            // stored as strings. Reading a user who has no profile yields these defaults.
            properties.Add(new SettingsProperty("Color", typeof(string), provider, false, "none", SettingsSerializeAs.String,
                AllowAnonymous(), false, false));
            properties.Add(new SettingsProperty("Visits", typeof(int), provider, false, 0, SettingsSerializeAs.String,
                AllowAnonymous(), false, false));
            return properties;
        }

        static void Save(OracleProfileProvider provider, string user, bool authenticated, string color)
        {
            // The values are fetched first, so the collection already has an entry for each
            // property before it is changed and written back.
            SettingsPropertyValueCollection values = provider.GetPropertyValues(User(user, authenticated), Properties(provider));
            values["Color"].PropertyValue = color;
            values["Visits"].PropertyValue = 3;
            provider.SetPropertyValues(User(user, authenticated), values);
        }

        [Fact]
        public void Saved_properties_are_read_back_and_deleted_with_the_profile()
        {
            OracleProfileProvider provider = m_provider;
            Save(provider, "alice", true, "Blue");

            SettingsPropertyValueCollection read = provider.GetPropertyValues(User("alice", true), Properties(provider));
            Assert.Equal("Blue", read["Color"].PropertyValue);
            // Visits comes back as the int 3, converted from its stored string form using the
            // property's type.
            Assert.Equal(3, read["Visits"].PropertyValue);

            Assert.Equal(1, provider.DeleteProfiles(new[] { "alice" }));
            // DeleteProfiles returns how many profiles it removed. After it, reading the same user
            // falls back to the default Color.
            Assert.Equal("none", provider.GetPropertyValues(User("alice", true), Properties(provider))["Color"].PropertyValue);
        }

        [Fact]
        public void Profiles_are_found_by_user_name_and_counted_when_inactive()
        {
            OracleProfileProvider provider = m_provider;
            Save(provider, "bob", true, "Red");
            Save(provider, "bobby", false, "Green");
            int total;

            // The name is a LIKE pattern that matches both users. Page 0 of size 10 holds both,
            // and total counts every match.
            ProfileInfoCollection found = provider.FindProfilesByUserName(ProfileAuthenticationOption.All, "bob%", 0, 10, out total);
            Assert.Equal(2, total);
            Assert.NotNull(found["bobby"]);
            Assert.True(found["bobby"].IsAnonymous);
            // Only the anonymous user counts as inactive with a cut-off of tomorrow. With a
            // cut-off of yesterday, neither profile counts, since both were just saved.
            Assert.Equal(1, provider.GetNumberOfInactiveProfiles(ProfileAuthenticationOption.Anonymous, DateTime.Now.AddDays(1)));
            Assert.Equal(0, provider.GetNumberOfInactiveProfiles(ProfileAuthenticationOption.All, DateTime.Now.AddDays(-1)));

            // Both profiles were last active before tomorrow, so both are removed.
            Assert.Equal(2, provider.DeleteInactiveProfiles(ProfileAuthenticationOption.All, DateTime.Now.AddDays(1)));
        }

        [Fact]
        public void Find_refuses_a_page_beyond_the_int32_range_before_calling_the_database()
        {
            int total;
            // int.MaxValue / 10 pages of 100 rows each would put the start row beyond the Int32
            // range, so ArgumentException is expected.
            Assert.Throws<ArgumentException>(() =>
                m_provider.FindProfilesByUserName(ProfileAuthenticationOption.All, "al%", int.MaxValue / 10, 100, out total));
        }
    }
}
