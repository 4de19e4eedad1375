using System;
using System.Configuration;
using System.Web.Profile;
using Oracle.ManagedDataAccess.Client;
using Oracle.Web.Profile;
using Xunit;

namespace OracleWeb.Tests
{
    // Each profile job calls its ora_aspnet_Prof_* procedure; the driver sends the call as a PL/SQL block, which the
    // stand-in (PostgreSQL) does not run, so each job is followed to the stand-in's answer naming that procedure.
    [Collection("StandIn")]
    public class ProfileTests
    {
        readonly OracleProfileProvider m_provider;

        public ProfileTests(StandIn standIn)
        {
            m_provider = standIn.Profiles;
        }

        static SettingsContext User(string name)
        {
            var context = new SettingsContext();
            context["UserName"] = name;
            context["IsAuthenticated"] = true;
            return context;
        }

        SettingsPropertyValueCollection Values()
        {
            var properties = new SettingsPropertyCollection();
            properties.Add(new SettingsProperty("Color", typeof(string), m_provider, false, "none", SettingsSerializeAs.String,
                new SettingsAttributeDictionary(), false, false));
            SettingsPropertyValueCollection values = m_provider.GetPropertyValues(User(null), properties);
            values["Color"].PropertyValue = "Blue";
            return values;
        }

        [Theory]
        [InlineData("set", "ora_aspnet_Prof_SetProperties")]
        [InlineData("get", "ora_aspnet_Prof_GetProperties")]
        [InlineData("delete", "ora_aspnet_Prof_DeleteProfiles")]
        [InlineData("find", "ora_aspnet_Prof_GetProfiles")]
        [InlineData("count inactive", "ora_aspnet_Prof_GetNOfInactPf")]
        public void Each_profile_job_calls_its_procedure_on_the_stand_in(string job, string procedure)
        {
            int total;
            Action call;
            switch (job)
            {
                case "set": call = () => m_provider.SetPropertyValues(User("alice"), Values()); break;
                case "get": call = () => m_provider.GetPropertyValues(User("alice"), new SettingsPropertyCollection { new SettingsProperty("Color") { PropertyType = typeof(string) } }); break;
                case "delete": call = () => m_provider.DeleteProfiles(new[] { "alice" }); break;
                case "find": call = () => m_provider.FindProfilesByUserName(ProfileAuthenticationOption.All, "al%", 0, 10, out total); break;
                default: call = () => m_provider.GetNumberOfInactiveProfiles(ProfileAuthenticationOption.All, DateTime.Now); break;
            }

            var e = Assert.Throws<OracleException>(call);
            Assert.Contains(procedure, e.Message);
        }

        [Fact]
        public void Find_refuses_a_page_beyond_the_int32_range_before_calling_the_database()
        {
            int total;
            Assert.Throws<ArgumentException>(() =>
                m_provider.FindProfilesByUserName(ProfileAuthenticationOption.All, "al%", int.MaxValue / 10, 100, out total));
        }
    }
}
