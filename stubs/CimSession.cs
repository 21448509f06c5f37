// Stand-in for the system management service and the network adapters behind it, which these
// machines lack. One in-memory host per process: a few adapters with their settings, and the
// teams the program creates, each with its connection monitoring settings. Method return values:
// 0 success, 2 an adapter that is not a team member, 3 the same adapter as primary and secondary,
// 4 a secondary without a primary, 5 a team without members or name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Management.Infrastructure
{
    public sealed class CimSession : IDisposable
    {
        private static readonly List<CimInstance> s_Host = CreateHost();
        private static int s_TeamCount;

        /// <summary>
        /// The computer name is ignored and no connection is made. Every session in the process
        /// reads and changes the same static host, whereas the library connects to the named
        /// computer.
        /// </summary>
        public static CimSession Create(string computerName) => new CimSession();

        public IEnumerable<CimInstance> EnumerateInstances(string namespaceName, string className)
        {
            // The namespace argument is ignored here, and instances are matched only by class
            // name.
            lock (s_Host) return s_Host.Where(x => x.ClassName == className).Select(x => new CimInstance(x)).ToList();
        }

        public CimInstance GetInstance(string namespaceName, CimInstance instanceId)
        {
            lock (s_Host) return new CimInstance(Find(instanceId));
        }

        public CimInstance ModifyInstance(string namespaceName, CimInstance instance)
        {
            lock (s_Host)
            {
                CimInstance stored = Find(instance);
                foreach (CimProperty property in instance.CimInstanceProperties)
                {
                    CimProperty storedProperty = stored.CimInstanceProperties[property.Name];
                    // The stored type is kept, so an interval given as a decimal stays a long.
                    storedProperty.Value = storedProperty.Value is IConvertible && property.Value is IConvertible
                        ? Convert.ChangeType(property.Value, storedProperty.Value.GetType()) : property.Value;
                }
                return new CimInstance(stored);
            }
        }

        /// <summary>CreateTeam: a new team of the given members, mode and name.</summary>
        public CimMethodResult InvokeMethod(string namespaceName, string className, string methodName, CimMethodParametersCollection methodParameters)
        {
            // Only the named methods are served; any other name throws NotSupportedException here,
            // while the library passes any method name on to the service.
            if (methodName != "CreateTeam") throw new NotSupportedException(methodName);
            CimInstance[] members = (CimInstance[])methodParameters["Members"].Value;
            string teamName = (string)methodParameters["TeamName"].Value;
            if (members.Length == 0 || string.IsNullOrEmpty(teamName)) return Result(5);
            lock (s_Host)
            {
                string teamId = "TEAM" + ++s_TeamCount;
                CimInstance team = New("NetTeam", "InstanceID", teamId, "OriginalDisplayName", teamName, "TeamMode", methodParameters["TeamMode"].Value,
                                       "Members", members.Select(IdOf).ToArray(), "PrimaryID", "", "SecondaryID", "");
                s_Host.Add(team);
                foreach (CimInstance member in members)
                {
                    Find(member).CimInstanceProperties["TeamName"].Value = teamName;
                }
                s_Host.Add(Setting(teamId, "ConnMonEnabled", "Connection Monitoring", 0L, "DescriptionMap", new[] { "Disabled", "Enabled" }, "PossibleValues", new long[] { 0, 1 }));
                s_Host.Add(Setting(teamId, "ConnMonInterval", "Probe Interval", 1L, "MinValue", 1L, "MaxValue", 60L));
                s_Host.Add(Setting(teamId, "ConnMonClients", "Target IP Addresses", new string[0]));
                s_Host.Add(Setting(teamId, "ConnMonClientsDisabled", "Disabled Target IP Addresses", new string[0]));
                CimMethodResult result = Result(0);
                result.OutParameters.Add(CimMethodParameter.Create("Team", new CimInstance(team), CimFlags.None));
                return result;
            }
        }

        /// <summary>ValidateTeamPrimaries checks the Primary and Secondary of a team; SetTeamPrimaries also sets them.</summary>
        public CimMethodResult InvokeMethod(string namespaceName, CimInstance instance, string methodName, CimMethodParametersCollection methodParameters)
        {
            // Any method name other than these two throws NotSupportedException in this stub.
            if (methodName != "ValidateTeamPrimaries" && methodName != "SetTeamPrimaries") throw new NotSupportedException(methodName);
            lock (s_Host)
            {
                CimInstance team = Find(instance);
                string[] members = (string[])team.CimInstanceProperties["Members"].Value;
                string primary = IdOf(methodParameters["Primary"].Value);
                string secondary = IdOf(methodParameters["Secondary"].Value);
                uint returnValue = (primary != "" && !members.Contains(primary)) || (secondary != "" && !members.Contains(secondary)) ? 2u
                                 : primary != "" && primary == secondary ? 3u
                                 : primary == "" && secondary != "" ? 4u : 0u;
                if (returnValue == 0 && methodName == "SetTeamPrimaries")
                {
                    team.CimInstanceProperties["PrimaryID"].Value = primary;
                    team.CimInstanceProperties["SecondaryID"].Value = secondary;
                }
                return Result(returnValue);
            }
        }

        /// <summary>
        /// This Dispose does nothing, whereas disposing a library session releases its connection.
        /// The shared host keeps its state either way.
        /// </summary>
        public void Dispose()
        {
        }

        private static CimInstance Find(CimInstance instance)
        {
            string id = IdOf(instance);
            return s_Host.Find(x => IdOf(x) == id);
        }

        private static string IdOf(object instance)
        {
            return instance == null ? "" : (string)((CimInstance)instance).CimInstanceProperties["InstanceID"].Value;
        }

        private static CimMethodResult Result(uint returnValue)
        {
            CimMethodResult result = new CimMethodResult();
            result.ReturnValue.Value = returnValue;
            return result;
        }

        private static CimInstance New(string className, params object[] namesAndValues)
        {
            CimInstance instance = new CimInstance(className);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                instance.CimInstanceProperties.Add(new CimProperty((string)namesAndValues[i], namesAndValues[i + 1]));
            }
            return instance;
        }

        private static CimInstance Setting(string parentId, string keyword, string displayName, object value, params object[] namesAndValues)
        {
            return New("NetSetting", new object[] { "InstanceID", parentId + "/" + keyword, "ParentID", parentId, "RegistryKeyword", keyword,
                                                    "DisplayName", displayName, "RegistryValue", value }.Concat(namesAndValues).ToArray());
        }

        private static List<CimInstance> CreateHost()
        {
            List<CimInstance> host = new List<CimInstance>();
            string[] names = { "Gigabit Network Adapter", "Gigabit Network Adapter #2", "10 Gigabit Network Adapter" };
            for (int i = 0; i < names.Length; i++)
            {
                string id = "ADAPTER" + (i + 1);
                host.Add(New("NetAdapter", "InstanceID", id, "OriginalDisplayName", names[i], "TeamName", ""));
                host.Add(Setting(id, "*JumboPacket", "Jumbo Packet", 4088L, "DescriptionMap", new[] { "Disabled", "4088 Bytes", "9014 Bytes" },
                                 "PossibleValues", new long[] { 1514, 4088, 9014 }, "DefaultValue", 1514L, "ProfileValue", 9014L));
                host.Add(Setting(id, "ITR", "Interrupt Moderation Rate", 2L, "DescriptionMap", new[] { "Off", "Low", "Medium", "High", "Adaptive" },
                                 "PossibleValues", new long[] { 0, 1, 2, 3, 4 }, "DefaultValue", 4L, "ProfileValue", 0L));
                host.Add(Setting(id, "*FlowControl", "Flow Control", 0L, "DescriptionMap", new[] { "Disabled", "Rx Enabled", "Tx Enabled", "Rx & Tx Enabled" },
                                 "PossibleValues", new long[] { 0, 1, 2, 3 }, "DefaultValue", 3L, "ProfileValue", null));
            }
            return host;
        }
    }
}
