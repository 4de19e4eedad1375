/*
 * Represents a procedure in schema compare. One static set of property descriptors is shared by
 * every instance, and GetPropertyDescriptorsEnumerator filters that set by type and flags. The
 * static constructor registers value descriptors for the header attributes, field descriptors for
 * the source and PL/SQL settings, and a collection descriptor for the argument list. Display name
 * and file name are built from schema and name on first access and then cached. Loading data is
 * left to the populator, which calls back with this object.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
   using System;
   using System.Collections.Generic;
   using System.Text;
   using System.Collections.ObjectModel;

   internal class OracleScProcedure : OracleScCodeObject
   {
      /// <summary>
      /// Built once by the static constructor and shared read-only by all procedure instances.
      /// </summary>
      private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

      public override OracleScObjectType ObjectType
      {
         get { return OracleScObjectType.Procedure; }
      }

      public OracleScProcedureArgumentCollection Arguments
      {
         get { return m_vArguments; }
      }

      public override string ObjectDisplayType
      {
         get
         {
            // Resolved from the resource table on first use. An empty result does not count as
            // cached, so it is fetched again on the next read.
            if(String.IsNullOrEmpty(objectDisplayType))
            {
               objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgProcedure);
            }

            return objectDisplayType;
         }
      }

      public override string FolderName
      {
         get
         {
            return "Procedures";
         }
      }

      public override string FileName
      {
         get
         {
            // Cached on first read as schema.name, for example schema HR and name ADD_EMP give
            // HR.ADD_EMP. Changing Name afterwards does not rebuild it.
            if(String.IsNullOrEmpty(fileName))
            {
               fileName = String.Format("{0}.{1}", SchemaName, Name);
            }

            return fileName;
         }
      }

      public override string ObjectDisplayName
      {
         get
         {
            // Same schema.name format and the same first-read caching as FileName, kept in a
            // separate field.
            if(String.IsNullOrEmpty(objectDisplayName))
            {
               string format = "{0}.{1}";
               objectDisplayName = String.Format(format, SchemaName, Name);
            }

            return objectDisplayName;
         }
      }

      public override string SchemaName
      {
         // Not cached. It is recomputed through the SQL generator utility on each read.
         get { return OracleScSqlGeneratorUtils.GetSchemaName(this); }
      }

      static OracleScProcedure()
      {
         s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

         // A single Basic category instance is shared by every descriptor registered below.
         OracleScPropertyDescriptorCategory category = new OracleScPropertyDescriptorCategory(
            "Basic",
            OracleScPropertyDescriptorCategoryKind.ProcedureBasic);
         category.StateFlags = 4u;

         List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptors =
            new List<IOracleScObjectGenericPropertyDescriptor>();

         // Each accessor casts with as and dereferences the result at once, so the descriptor can
         // only be used with OracleScProcedure objects. Owner and the other header strings default
         // to the empty string and use the default string comparer.
         IOracleScObjectGenericPropertyDescriptor propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Owner",
            OracleScPropertyDescriptorKind.ProcedureOwner, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Owner;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Owner = s;
            }, String.Empty, 16u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         // The descriptors differ in flags and priority: the header strings use priorities 11000
         // down to 10300, Arguments 7000, Source 5000 and PL/SQL settings 4900.
         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Name",
            OracleScPropertyDescriptorKind.ProcedureName, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Name;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Name = s;
            }, String.Empty, 11u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Aggregate",
            OracleScPropertyDescriptorKind.ProcedureAggregate, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Aggregate;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Aggregate = s;
            }, String.Empty, 1u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Pipelined",
            OracleScPropertyDescriptorKind.ProcedurePipelined, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Pipelined;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Pipelined = s;
            }, String.Empty, 1u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Parallel",
            OracleScPropertyDescriptorKind.ProcedureParallel, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Parallel;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Parallel = s;
            }, String.Empty, 1u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Interface",
            OracleScPropertyDescriptorKind.ProcedureInterface, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Interface;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Interface = s;
            }, String.Empty, 1u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("Deterministic",
            OracleScPropertyDescriptorKind.ProcedureDeterministic, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Deterministic;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).Deterministic = s;
            }, String.Empty, 1u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         propertyDescriptor =
            new OracleScObjectValuePropertyDescriptor<string>("AuthID",
            OracleScPropertyDescriptorKind.ProcedureAuthID, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).AuthID;
            }
            , delegate(IOracleScObject x, string s)
            {
               (x as OracleScProcedure).AuthID = s;
            }, String.Empty, 5u,
            0u,
            OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         // Source is registered as a field descriptor of type CodeObjectSource. Its getter and
         // setter work on the Data object held by the procedure's Source member, not on a string.
         propertyDescriptor =
            new OracleScFieldPropertyDescriptor("Source",
            OracleScPropertyDescriptorKind.ProcedureSource,
            OracleScObjectType.CodeObjectSource, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Source.Data;
            }
            , delegate(IOracleScObject x, IOracleScObject f)
            {
               (x as OracleScProcedure).Source.Data = f;
            }, 5u,
            0u, 5000);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         // PL/SQL settings are handled like Source, through the Data object of the PlSqlSettings
         // member.
         propertyDescriptor =
            new OracleScFieldPropertyDescriptor("PL/SQL Settings",
            OracleScPropertyDescriptorKind.ProcedurePLSQLSettings,
            OracleScObjectType.CodeObjectPlSqlSettings, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).PlSqlSettings.Data;
            }
            , delegate(IOracleScObject x, IOracleScObject f)
            {
               (x as OracleScProcedure).PlSqlSettings.Data = f;
            }, 5u,
            0u, 4900);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         // The collection descriptor has only a getter. Arguments are reached through the
         // collection instance, never replaced.
         propertyDescriptor =
            new OracleScCollectionPropertyDescriptor("Arguments",
            OracleScPropertyDescriptorKind.ProcedureArguments,
            OracleScObjectType.ProcedureArgument, delegate(IOracleScObject x)
            {
               return (x as OracleScProcedure).Arguments;
            }
            , 3u, 0u, 7000);

         propertyDescriptor.Category = category;
         propertyDescriptors.Add(propertyDescriptor);

         // The working list is wrapped read-only and not kept anywhere else, so the registered set
         // cannot change after type initialization.
         s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
            new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> (
            propertyDescriptors);
      }
      /// <summary>
      /// The field initializer below runs before this body, so m_vArguments already exists when its
      /// Parent is set to this procedure.
      /// </summary>
      public OracleScProcedure()
      {
         m_vArguments.Parent = this;
      }

      protected OracleScProcedureArgumentCollection m_vArguments = new OracleScProcedureArgumentCollection();

      /// <summary>
      /// Loading is delegated to the populator, which receives this object and fills it.
      /// </summary>
      public override void PopulateObjectData(OracleScObjectPopulator populator)
      {
         populator.PopulateObjectData(this);
      }

      /// <summary>
      /// Every procedure answers from the one shared static collection, filtered by descriptor type
      /// and flags.
      /// </summary>
      public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(
         OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
      {
         return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
      }
   }
}
