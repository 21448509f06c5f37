/*
 * Reads and changes network adapters, teams and their settings through one CIM session in the
 * root\NetConfig namespace, and sends error text to the trace listeners. Every query and method
 * call goes through the Session property, which opens the session on first use. CleanUp closes it,
 * and the next call opens a new one. Settings are tied to a device when their ParentID equals the
 * device's InstanceID.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Management.Infrastructure;

namespace Intel.PROSet.CommonInterface
{
    /// <summary>
    /// Writes the program's errors to the trace listeners.
    /// </summary>
    public class TraceObj
    {
        public void Error(string message)
        {
            Trace.TraceError(message);
        }
    }

    /// <summary>
    /// Reads and writes the adapters, teams and settings through the system management service.
    /// The session is opened on first use and again after CleanUp.
    /// </summary>
    public class IntelNetQueryObject
    {
        private const string NamespaceName = @"root\NetConfig";
        private CimSession m_Session;

        /// <summary>
        /// Creates the session only when the field is null, so the first call or the first call
        /// after CleanUp opens a new one.
        /// </summary>
        private CimSession Session => m_Session ?? (m_Session = CimSession.Create(null));

        public List<CimInstance> GetAdapters()
        {
            return Session.EnumerateInstances(NamespaceName, "NetAdapter").ToList();
        }

        public List<CimInstance> GetTeams()
        {
            return Session.EnumerateInstances(NamespaceName, "NetTeam").ToList();
        }

        /// <summary>
        /// The settings of an adapter or a team.
        /// </summary>
        public CimInstance[] GetSettings(CimInstance device)
        {
            object deviceId = device.CimInstanceProperties["InstanceID"].Value;
            // Reads every NetSetting on the host and filters them here. Equals compares the boxed
            // values, so two equal strings match even when they are different objects.
            return Session.EnumerateInstances(NamespaceName, "NetSetting").Where(setting => setting.CimInstanceProperties["ParentID"].Value.Equals(deviceId)).ToArray();
        }

        public void SetSetting(CimInstance setting)
        {
            Session.ModifyInstance(NamespaceName, setting);
        }

        /// <summary>
        /// Reads the object again from the host into the same instance.
        /// </summary>
        public void GetUpdatedObject(CimInstance instance)
        {
            // Copies each fresh property by name into the caller's own instance, so references the
            // caller already holds see the new values.
            foreach (CimProperty property in Session.GetInstance(NamespaceName, instance).CimInstanceProperties)
            {
                instance.CimInstanceProperties[property.Name].Value = property.Value;
            }
        }

        /// <summary>
        /// Returns the new team, or null when the host refuses it.
        /// </summary>
        public CimInstance CreateTeam(CimInstance[] adapters, string teamMode, string teamName, uint options)
        {
            CimMethodParametersCollection parameters = new CimMethodParametersCollection();
            parameters.Add(CimMethodParameter.Create("Members", adapters, CimFlags.In));
            parameters.Add(CimMethodParameter.Create("TeamMode", teamMode, CimFlags.In));
            parameters.Add(CimMethodParameter.Create("TeamName", teamName, CimFlags.In));
            parameters.Add(CimMethodParameter.Create("Options", options, CimFlags.In));
            // Gives null when the host returns no Team out-parameter (through ?.) or returns
            // something that is not an instance (through as).
            return Session.InvokeMethod(NamespaceName, "NetTeam", "CreateTeam", parameters).OutParameters["Team"]?.Value as CimInstance;
        }

        public CimMethodResult ValidateTeamPrimaries(CimInstance team, CimInstance primary, CimInstance secondary)
        {
            return InvokeTeamPrimaries("ValidateTeamPrimaries", team, primary, secondary);
        }

        public CimMethodResult SetTeamPrimaries(CimInstance team, CimInstance primary, CimInstance secondary)
        {
            return InvokeTeamPrimaries("SetTeamPrimaries", team, primary, secondary);
        }

        public void CleanUp()
        {
            // Using ?. lets CleanUp run before any session exists, or run twice. Setting the field
            // to null makes Session open a new one.
            m_Session?.Dispose();
            m_Session = null;
        }

        /// <summary>
        /// Both primaries methods run on the given team instance, not on the class, and differ only
        /// in the method name.
        /// </summary>
        private CimMethodResult InvokeTeamPrimaries(string methodName, CimInstance team, CimInstance primary, CimInstance secondary)
        {
            CimMethodParametersCollection parameters = new CimMethodParametersCollection();
            parameters.Add(CimMethodParameter.Create("Primary", primary, CimFlags.In));
            parameters.Add(CimMethodParameter.Create("Secondary", secondary, CimFlags.In));
            return Session.InvokeMethod(NamespaceName, team, methodName, parameters);
        }
    }
}
