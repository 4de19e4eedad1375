/*
 * Holds the trigger attributes used in schema compare: owner, target table and column, events,
 * timing texts, body and related flags, all as plain strings with no validation. It also owns a
 * PL/SQL settings field whose parent is set to the trigger. The class is abstract and structurally
 * composite. The nested owner descriptor changes the usual difference result: when both triggers
 * live in the same schema as their tables, a changed owner is not propagated.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;

   internal abstract class OracleScTrigger : OracleScObject
   {
      public override OracleScObjectType ObjectType
      {
         get { return OracleScObjectType.Trigger; }
      }

      /// <summary>
      /// Reports itself as Composite, unlike the plain value properties it exposes.
      /// </summary>
      public override OracleScObjectStructuralType StructuralType
      {
         get { return OracleScObjectStructuralType.Composite; }
      }

      public string Owner
      {
         get
         {
            return m_vOwner;
         }
         set
         {
            m_vOwner = value;
         }
      }

      public string Type
      {
         get
         {
            return m_vType;
         }
         set
         {
            m_vType = value;
         }
      }

      public string TriggeringEvent
      {
         get
         {
            return m_vTriggeringEvent;
         }
         set
         {
            m_vTriggeringEvent = value;
         }
      }

      public string BaseObjectType
      {
         get
         {
            return m_vBaseObjectType;
         }
         set
         {
            m_vBaseObjectType = value;
         }
      }

      public string TableOwner
      {
         get
         {
            return m_vTableOwner;
         }
         set
         {
            m_vTableOwner = value;
         }
      }

      public string TableName
      {
         get
         {
            return m_vTableName;
         }
         set
         {
            m_vTableName = value;
         }
      }

      public string ColumnName
      {
         get
         {
            return m_vColumnName;
         }
         set
         {
            m_vColumnName = value;
         }
      }

      public string ReferencingNames
      {
         get
         {
            return m_vReferencingNames;
         }
         set
         {
            m_vReferencingNames = value;
         }
      }

      public string WhenClause
      {
         get
         {
            return m_vWhenClause;
         }
         set
         {
            m_vWhenClause = value;
         }
      }

      public string Description
      {
         get
         {
            return m_vDescription;
         }
         set
         {
            m_vDescription = value;
         }
      }

      public string ActionType
      {
         get
         {
            return m_vActionType;
         }
         set
         {
            m_vActionType = value;
         }
      }

      public string TriggerBody
      {
         get
         {
            return m_vTriggerBody;
         }
         set
         {
            m_vTriggerBody = value;
         }
      }

      public string Crossedition
      {
         get
         {
            return m_vCrossedition;
         }
         set
         {
            m_vCrossedition = value;
         }
      }

      public string BeforeStatement
      {
         get
         {
            return m_vBeforeStatement;
         }
         set
         {
            m_vBeforeStatement = value;
         }
      }

      public string BeforeRow
      {
         get
         {
            return m_vBeforeRow;
         }
         set
         {
            m_vBeforeRow = value;
         }
      }

      public string AfterRow
      {
         get
         {
            return m_vAfterRow;
         }
         set
         {
            m_vAfterRow = value;
         }
      }

      public string AfterStatement
      {
         get
         {
            return m_vAfterStatement;
         }
         set
         {
            m_vAfterStatement = value;
         }
      }

      public string InsteadOfRow
      {
         get
         {
            return m_vInsteadOfRow;
         }
         set
         {
            m_vInsteadOfRow = value;
         }
      }

      public string FireOnce
      {
         get
         {
            return m_vFireOnce;
         }
         set
         {
            m_vFireOnce = value;
         }
      }

      public string ApplyServerOnly
      {
         get
         {
            return m_vApplyServerOnly;
         }
         set
         {
            m_vApplyServerOnly = value;
         }
      }

      /// <summary>
      /// The setter replaces the field without updating its Parent, so a field assigned here keeps
      /// whatever parent it already had.
      /// </summary>
      public OracleScPlSqlSettingsField PlSqlSettings
      {
         get
         {
            return m_vPlSqlSettings;
         }
         set
         {
            m_vPlSqlSettings = value;
         }
      }

      /// <summary>
      /// The field initializer creates the settings field before this body runs, so setting its
      /// Parent here cannot meet null.
      /// </summary>
      public OracleScTrigger()
      {
         m_vPlSqlSettings.Parent = this;
      }

      /// <summary>
      /// Value descriptor for a trigger's owner. The constructors only forward to the base class,
      /// and the first one also gets the default priority 99999.
      /// </summary>
      internal class OracleScTriggerObjectOwnerPropertyDescriptor
         : OracleScObjectValuePropertyDescriptor<string>
      {
         public OracleScTriggerObjectOwnerPropertyDescriptor(string name,
            OracleScPropertyDescriptorKind kind,
            GetTypedPropertyValueDelegate<string> getDel,
            SetTypedPropertyValueDelegate<string> setDel,
            string defaultValue, uint flags,
            uint stateFlags, IComparer<string> comparer)
            : base(name, kind, getDel, setDel, defaultValue, flags, stateFlags, comparer)
         {
         }

         public OracleScTriggerObjectOwnerPropertyDescriptor(string name,
            OracleScPropertyDescriptorKind kind,
            GetTypedPropertyValueDelegate<string> getDel,
            SetTypedPropertyValueDelegate<string> setDel,
            string defaultValue, uint flags,
            uint stateFlags,IComparer<string> comparer,
            int priority)
            : base(name, kind, getDel, setDel, defaultValue, flags, stateFlags, comparer,
                   priority)
         {
         }

         public override IOracleScBaseDifference CompareProperty(IOracleScObject leftOperand,
            IOracleScObject rightOperand)
         {
            // The base result is computed first, including missing-operand handling and the bit-32
            // rule, and only a Different result is adjusted.
            IOracleScBaseDifference resultDifference = base.CompareProperty(leftOperand,
               rightOperand);

            if(resultDifference.Type == OracleScDifferenceType.Different)
            {
               // The as casts yield null for operands that are not triggers, and such pairs keep
               // the base result unchanged.
               OracleScTrigger leftTrigger = leftOperand as OracleScTrigger;
               OracleScTrigger rightTrigger = rightOperand as OracleScTrigger;

               if((leftTrigger != null) && (rightTrigger != null))
               {
                  // String == compares ordinally, and two nulls count as equal. Example: left
                  // Owner A with TableOwner A, and right Owner B with TableOwner B, is Different
                  // but becomes DontPropagate. If either side has Owner unequal to TableOwner,
                  // propagation stays as the base set it.
                  if((leftTrigger.Owner == leftTrigger.TableOwner) &&
                     (rightTrigger.Owner == rightTrigger.TableOwner))
                  {
                     resultDifference.Propagation = OracleScDifferencePropagationType.DontPropagate;
                  }
               }
            }

            return resultDifference;
         }
      }
      protected string m_vOwner;
      protected string m_vType;
      protected string m_vTriggeringEvent;
      protected string m_vBaseObjectType;
      protected string m_vTableOwner;
      protected string m_vTableName;
      protected string m_vColumnName;
      protected string m_vReferencingNames;
      protected string m_vWhenClause;
      protected string m_vDescription;
      protected string m_vActionType;
      protected string m_vTriggerBody;
      protected string m_vCrossedition;
      protected string m_vBeforeStatement;
      protected string m_vBeforeRow;
      protected string m_vAfterRow;
      protected string m_vAfterStatement;
      protected string m_vInsteadOfRow;
      protected string m_vFireOnce;
      protected string m_vApplyServerOnly;
      /// <summary>
      /// Created with the trigger so PlSqlSettings is never null unless a caller assigns null.
      /// </summary>
      protected OracleScPlSqlSettingsField m_vPlSqlSettings = new OracleScPlSqlSettingsField();
   }
}
