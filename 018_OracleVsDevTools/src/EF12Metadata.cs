using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Collections;
using System.Data.Entity.Core.Metadata.Edm;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Mapping;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents the EntitySet element.
    /// </summary>
    internal class OracleEFEntitySet : OracleEFElement
    {
        internal OracleEFEntityType m_entityType;

        /// <summary>
        /// Constructor of the EntitySet element.
        /// </summary>
        internal OracleEFEntitySet(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.EntitySet, parent)
        {
            // Parsing runs inside the base constructor chain's derived body, so the reader must
            // sit on the EntitySet start tag when this object is created.
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the EntitySet element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            // Returns the reader from the last attribute to the element node so the caller's next
            // Read continues past this element.
            xmlReader.MoveToElement();
        }

        /// <summary>
        /// Gets the name of corresponding EntityType.
        /// </summary>
        internal string EntityTypeName
        {
            get
            {
                // Yields an empty string when the attribute is absent; a value that is not a
                // string also comes back as null through the "as" cast.
                if (m_attributes != null && m_attributes.ContainsKey("EntityType"))
                {
                    return m_attributes["EntityType"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the corresponding entity type element
        /// </summary>
        internal OracleEFEntityType ElementType
        {
            get
            {
                return m_entityType;
            }
            set
            {
                m_entityType = value;
            }
        }

        /// <summary>
        /// Gets the schema name.
        /// </summary>
        internal string GetSchemaName()
        {
            // Unlike EntityTypeName, this does not test m_attributes for null first.
            if(m_attributes.ContainsKey("Schema"))
            {
                return m_attributes["Schema"] as string;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the table name.
        /// </summary>
        internal string GetTableName()
        {
            // Empty until ElementType has been linked by the caller, so the table name depends on
            // that link step running first.
            if (m_entityType != null)
            {
                return m_entityType.Name;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Represents the AssociationSet element.
    /// </summary>
    internal class OracleEFAssociationSet : OracleEFElement
    {
        private OracleEFAssociation m_association;
        ArrayList m_childAssociationSetEndElements = new ArrayList(1);

        /// <summary>
        /// Constructor of the AssociationSet element.
        /// </summary>
        internal OracleEFAssociationSet(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.AssociationSet, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the AssociationSet element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            // Reads children until the first node that is not a start element, which is taken as
            // the end of this element; text or comment nodes between children would also end the
            // loop.
            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                // Only End children are kept; any other child element is read past without being
                // stored.
                if (string.Compare(xmlReader.Name, "End", StringComparison.InvariantCulture) == 0)
                {
                    m_childAssociationSetEndElements.Add(new OracleEFAssociationSetEnd(xmlReader, this));
                }
            }

            //Set EntitySet property for each AssociationSetEnd
            ArrayList entitySetElements = GetAllEntitySets();
            Dictionary<string, object> attributes = null;
            string entitySetName = null;
            // EntitySet links are resolved here, so every EntitySet this lookup should find must
            // already be parsed when the AssociationSet is read; an unmatched name leaves
            // EntitySet null.
            foreach (OracleEFAssociationSetEnd asEnd in m_childAssociationSetEndElements)
            {
                attributes = asEnd.GetAttributes();
                if (attributes.ContainsKey("EntitySet"))
                {
                    entitySetName = attributes["EntitySet"] as string;
                    foreach (OracleEFEntitySet eSet in entitySetElements)
                    {
                        // Ordinal-free culture comparison is used here, unlike the invariant
                        // comparison on element names; the first matching set wins if names
                        // repeat.
                        if (string.Compare(eSet.Name, entitySetName) == 0)
                        {
                            asEnd.EntitySet = eSet;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of corresponding Association element.
        /// </summary>
        internal string AssociationName
        {
            get
            {
                if (m_attributes != null && m_attributes.ContainsKey("Association"))
                {
                    return m_attributes["Association"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the corresponding Association element.
        /// </summary>
        internal OracleEFAssociation ElementType
        {
            get
            {
                return m_association;
            }
            set
            {
                // Setting the association also links each set end to its association end by role,
                // so AssociationSetEnds carry no role link until this setter has run.
                m_association = value;
                SetAllAssociationSetEndElementType();
            }
        }

        /// <summary>
        /// Gets all the child AssociationSetEnd elements.
        /// </summary>
        internal ArrayList AssociationSetEnds
        {
            get
            {
                return m_childAssociationSetEndElements;
            }
        }

        /// <summary>
        /// Sets all the AssociationSetEnd element type.
        /// </summary>
        private void SetAllAssociationSetEndElementType()
        {
            Dictionary<string, object> attributes = null;
            string roleName = null;
            foreach(OracleEFAssociationSetEnd asEnd in m_childAssociationSetEndElements)
            {
                attributes = asEnd.GetAttributes();
                if(attributes.ContainsKey("Role"))
                {
                    roleName = attributes["Role"] as string;
                    // m_association must be non-null here; assigning null through ElementType
                    // makes this loop throw.
                    foreach(OracleEFAssociationEnd assocEnd in m_association.AssociationEnds)
                    {
                        if(string.Compare(assocEnd.Role, roleName) == 0)
                        {
                            asEnd.CorrespondingAssociationEndMember = assocEnd;
                            break;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Represents the AssociationSetEnd element.
    /// </summary>
    internal class OracleEFAssociationSetEnd : OracleEFElement
    {
        OracleEFAssociationEnd m_associationEnd;
        OracleEFEntitySet m_entitySet;

        /// <summary>
        /// Constructor of the AssociationSetEnd element.
        /// </summary>
        internal OracleEFAssociationSetEnd(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.AssociationSetEnd, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the AssociationSetEnd element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();
        }

        /// <summary>
        /// Gets/Sets the association end member.
        /// </summary>
        internal OracleEFAssociationEnd CorrespondingAssociationEndMember
        {
            get
            {
                return m_associationEnd;
            }
            set
            {
                m_associationEnd = value;
            }
        }

        /// <summary>
        /// Gets/Sets the entity set.
        /// </summary>
        internal OracleEFEntitySet EntitySet
        {
            get
            {
                return m_entitySet;
            }
            set
            {
                m_entitySet = value;
            }
        }
    }

    /// <summary>
    /// Represents the EntityType element.
    /// </summary>
    internal class OracleEFEntityType : OracleEFElement
    {
        /// <summary>
        /// Holds every Key child in document order; KeyProperties reads only the first.
        /// </summary>
        internal ArrayList m_childKeyPropertyElements = new ArrayList(1);
        internal ArrayList m_childPropertyElements = new ArrayList(1);

        /// <summary>
        /// Constructor of the EntityType element.
        /// </summary>
        internal OracleEFEntityType(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.EntityType, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the EntityType element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            OracleEFElement elt = null;
            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                // Key and Property children are read in one pass in any order; the links below are
                // made only after the whole element is consumed, so a Key may precede its
                // Properties.
                if (string.Compare(xmlReader.Name, "Key", StringComparison.InvariantCulture) == 0)
                {
                    elt = new OracleEFKeyProperty(xmlReader, this);
                    m_childKeyPropertyElements.Add(elt);
                }
                else if (string.Compare(xmlReader.Name, "Property", StringComparison.InvariantCulture) == 0)
                {
                    elt = new OracleEFProperty(xmlReader, this);
                    m_childPropertyElements.Add(elt);
                }
            }

            //Populate PropertyElements in PropertyRefElements
            ArrayList propRefElements = null;
            string propName = null;
            foreach(OracleEFKeyProperty keyProp in m_childKeyPropertyElements)
            {
                //Get all the PropertyRef elements
                propRefElements = keyProp.GetAllPropertyRefElements();
                foreach(OracleEFPropertyRef propRef in propRefElements)
                {
                    propName = propRef.Name;
                    // PropertyRefs without a Name are skipped and keep a null PropertyElement, as
                    // does a name matching no Property.
                    if (!string.IsNullOrEmpty(propName))
                    {
                        foreach (OracleEFProperty prop in m_childPropertyElements)
                        {
                            if (string.Compare(prop.Name, propName) == 0)
                            {
                                propRef.PropertyElement = prop;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all the child Property elements.
        /// </summary>
        internal ArrayList Properties
        {
            get
            {
                return m_childPropertyElements;
            }
        }

        /// <summary>
        /// Gets all the child Key PropertyRef elements.
        /// </summary>
        internal ArrayList KeyProperties
        {
            get
            {
                // Throws when the EntityType had no Key child, since index 0 of an empty list is
                // read.
                return (m_childKeyPropertyElements[0] as OracleEFKeyProperty).GetAllPropertyRefElements();
            }
        }
    }

    /// <summary>
    /// Represents the Key element.
    /// </summary>
    internal class OracleEFKeyProperty : OracleEFElement
    {
        ArrayList m_childPropertyRefElements = new ArrayList(1);

        /// <summary>
        /// Constructor of the Key element.
        /// </summary>
        internal OracleEFKeyProperty(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.Key, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the Key element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                if (string.Compare(xmlReader.Name, "PropertyRef", StringComparison.InvariantCulture) == 0)
                {
                    m_childPropertyRefElements.Add(new OracleEFPropertyRef(xmlReader, this));
                }
            }
        }

        /// <summary>
        /// Gets all the child PropertyRef elements.
        /// </summary>
        internal ArrayList GetAllPropertyRefElements()
        {
            return m_childPropertyRefElements;
        }
    }

    /// <summary>
    /// Represents the PropertyRef element.
    /// </summary>
    internal class OracleEFPropertyRef : OracleEFElement
    {
        OracleEFProperty m_propElement;

        /// <summary>
        /// Constructor of the PropertyRef element.
        /// </summary>
        internal OracleEFPropertyRef(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.PropertyRef, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the PropertyRef element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();
        }

        /// <summary>
        /// Gets/Sets the corresponding Property element
        /// </summary>
        internal OracleEFProperty PropertyElement
        {
            get
            {
                return m_propElement;
            }
            set
            {
                m_propElement = value;
            }
        }
    }

    /// <summary>
    /// Represents the Property element.
    /// </summary>
    internal class OracleEFProperty : OracleEFElement
    {
        /// <summary>
        /// Constructor of the Property element.
        /// </summary>
        internal OracleEFProperty(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.Property, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the Property element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();
        }

        /// <summary>
        /// Returns the type name of the entity property.
        /// </summary>
        internal string TypeName
        {
            get
            {
                if(m_attributes.ContainsKey("Type"))
                {
                    return m_attributes["Type"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the nullability of the entity property.
        /// </summary>
        internal bool Nullable
        {
            get
            {
                // A missing Nullable attribute yields true, so properties are treated as
                // nullable unless the attribute says otherwise; a value other than "true" or
                // "false" throws a FormatException.
                return (!m_attributes.ContainsKey("Nullable") || System.Convert.ToBoolean(m_attributes["Nullable"] as string));
            }
        }

        /// <summary>
        /// Returns the max length of the entity property.
        /// </summary>
        internal string MaxLength
        {
            get
            {
                if (m_attributes.ContainsKey("MaxLength"))
                {
                    return m_attributes["MaxLength"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the precision property value.
        /// </summary>
        internal string Precision
        {
            get
            {
                if (m_attributes.ContainsKey("Precision"))
                {
                    return m_attributes["Precision"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the scale property value.
        /// </summary>
        internal string Scale
        {
            get
            {
                if (m_attributes.ContainsKey("Scale"))
                {
                    return m_attributes["Scale"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the StoreGeneratedPattern.
        /// </summary>
        internal StoreGeneratedPattern StoreGeneratedPatternValue
        {
            get
            {
                if (m_attributes.ContainsKey("StoreGeneratedPattern"))
                {
                    // Enum.Parse is case-sensitive here and throws on a name that
                    // StoreGeneratedPattern does not define.
                    return (StoreGeneratedPattern)Enum.Parse(typeof(StoreGeneratedPattern), m_attributes["StoreGeneratedPattern"] as string);
                }
                else
                {
                    return StoreGeneratedPattern.None;
                }
            }
        }
    }

    /// <summary>
    /// Represents the Association Element.
    /// </summary>
    internal class OracleEFAssociation : OracleEFElement
    {
        ArrayList m_childEndElements = new ArrayList(1);
        ArrayList m_childReferentialConstraintElements = new ArrayList(1);

        /// <summary>
        /// Constructor of the Association element.
        /// </summary>
        internal OracleEFAssociation(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.Association, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the Association element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            // End and ReferentialConstraint children are read in one pass; roles are resolved
            // after the loop so the constraint may appear before or after the ends.
            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                if (string.Compare(xmlReader.Name, "End", StringComparison.InvariantCulture) == 0)
                {
                    m_childEndElements.Add(new OracleEFAssociationEnd(xmlReader, this));
                }
                else if (string.Compare(xmlReader.Name, "ReferentialConstraint", StringComparison.InvariantCulture) == 0)
                {
                    m_childReferentialConstraintElements.Add(new OracleEFReferentialConstraint(xmlReader, this));
                }
            }

            //Set the role properties to point to AssociationEnd elements
            string roleName = null;
            foreach(OracleEFReferentialConstraint refCons in m_childReferentialConstraintElements)
            {
                // Throws when the constraint has no Principal child, because FromRoleName
                // dereferences it; the same holds for Dependent below.
                roleName = refCons.FromRoleName;
                foreach(OracleEFAssociationEnd assocEnd in m_childEndElements)
                {
                    // A role with no matching End leaves FromRole or ToRole null.
                    if(string.Compare(assocEnd.Role, roleName) == 0)
                    {
                        refCons.FromRole = assocEnd;
                        break;
                    }
                }
                roleName = refCons.ToRoleName;
                foreach (OracleEFAssociationEnd assocEnd in m_childEndElements)
                {
                    if (string.Compare(assocEnd.Role, roleName) == 0)
                    {
                        refCons.ToRole = assocEnd;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all the child referential constraint elements.
        /// </summary>
        internal ArrayList ReferentialConstraints
        {
            get
            {
                return m_childReferentialConstraintElements;
            }
        }

        /// <summary>
        /// Gets all the child AssociationEnd elements.
        /// </summary>
        internal ArrayList AssociationEnds
        {
            get
            {
                return m_childEndElements;
            }
        }
    }

    /// <summary>
    /// Represents the AssociationEnd element.
    /// </summary>
    internal class OracleEFAssociationEnd : OracleEFElement
    {
        OracleEFOnDelete m_childOnDeleteElement;

        /// <summary>
        /// Constructor of the AssociationEnd element.
        /// </summary>
        internal OracleEFAssociationEnd(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.AssociationEnd, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the AssociationEnd element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            // An empty End element has no children and no end tag, so reading on would consume the
            // parent's next sibling.
            if (!xmlReader.IsEmptyElement)
            {
                while (xmlReader.Read())
                {
                    if (!xmlReader.IsStartElement())
                    {
                        //End of this node.
                        break;
                    }

                    if (string.Compare(xmlReader.Name, "OnDelete", StringComparison.InvariantCulture) == 0)
                    {
                        // Only the last OnDelete child is kept if several appear.
                        m_childOnDeleteElement = new OracleEFOnDelete(xmlReader, this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Role name
        /// </summary>
        internal string Role
        {
            get
            {
                if (m_attributes.ContainsKey("Role"))
                {
                    return m_attributes["Role"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the DeleteBehavior
        /// </summary>
        internal OperationAction DeleteBehavior
        {
            get
            {
                if (m_childOnDeleteElement != null)
                {
                    return m_childOnDeleteElement.DeleteBehavior;
                }
                // Without an OnDelete child the end reports no delete action.
                return OperationAction.None;
            }
        }
    }

    /// <summary>
    /// Represents the OnDelete element.
    /// </summary>
    internal class OracleEFOnDelete : OracleEFElement
    {
        OperationAction m_deleteBehavior;

        /// <summary>
        /// Constructor of the OnDelete element.
        /// </summary>
        internal OracleEFOnDelete(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.OnDelete, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the OnDelete element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }

                // Without an Action attribute the field keeps its default, the zero value of
                // OperationAction.
                if (m_attributes.ContainsKey("Action"))
                {
                    // Throws on an action name that OperationAction does not define.
                    m_deleteBehavior = (OperationAction)Enum.Parse(typeof(OperationAction), m_attributes["Action"] as string);
                }
            }
            xmlReader.MoveToElement();
        }

        /// <summary>
        /// Gets the Delete behavior
        /// </summary>
        internal OperationAction DeleteBehavior
        {
            get
            {
                return m_deleteBehavior;
            }
        }
    }

    /// <summary>
    /// Represents the ReferentialConstraint element.
    /// </summary>
    internal class OracleEFReferentialConstraint : OracleEFElement
    {
        OracleEFPrincipal m_principal;
        OracleEFDependent m_dependent;

        /// <summary>
        /// Constructor of the ReferentialConstraint element.
        /// </summary>
        internal OracleEFReferentialConstraint(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.ReferentialConstraint, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the ReferentialConstraint element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                // Only the last Principal and Dependent children are kept if either repeats.
                if (string.Compare(xmlReader.Name, "Principal", StringComparison.InvariantCulture) == 0)
                {
                    m_principal = new OracleEFPrincipal(xmlReader, this);
                }
                else if (string.Compare(xmlReader.Name, "Dependent", StringComparison.InvariantCulture) == 0)
                {
                    m_dependent = new OracleEFDependent(xmlReader, this);
                }
            }
        }

        /// <summary>
        /// Gets the FromRole name
        /// </summary>
        internal string FromRoleName
        {
            get
            {
                return m_principal.RoleName;
            }
        }

        /// <summary>
        /// Gets the ToRole name
        /// </summary>
        internal string ToRoleName
        {
            get
            {
                return m_dependent.RoleName;
            }
        }

        /// <summary>
        /// Gets the FromRole AssociationEnd element
        /// </summary>
        internal  OracleEFAssociationEnd FromRole
        {
            get
            {
                return m_principal.CorrespondingAssociationEndMember;
            }
            set
            {
                // Stores the link on the Principal child, so it throws when that child was absent.
                m_principal.CorrespondingAssociationEndMember = value;
            }
        }

        /// <summary>
        /// Gets the ToRole AssociationEnd element
        /// </summary>
        internal OracleEFAssociationEnd ToRole
        {
            get
            {
                return m_dependent.CorrespondingAssociationEndMember;
            }
            set
            {
                m_dependent.CorrespondingAssociationEndMember = value;
            }
        }

        /// <summary>
        /// PropertyRefs of the principal side, in document order; they pair by position with
        /// ToProperties.
        /// </summary>
        internal ArrayList FromProperties
        {
            get
            {
                return m_principal.Properties;
            }
        }

        internal ArrayList ToProperties
        {
            get
            {
                return m_dependent.Properties;
            }
        }

        /// <summary>
        /// A constraint has no name of its own in the model, so it reports the name of its parent
        /// Association.
        /// </summary>
        internal override string Name
        {
            get
            {
                return m_parent.Name;
            }
        }
    }

    /// <summary>
    /// Holds the Principal role name and its PropertyRefs; the association end link is set by the
    /// parent Association after parsing.
    /// </summary>
    internal class OracleEFPrincipal : OracleEFElement
    {
        OracleEFAssociationEnd m_associationEnd;
        ArrayList m_childPropertyRefElements = new ArrayList(1);

        /// <summary>
        /// Constructor of the Principal element.
        /// </summary>
        internal OracleEFPrincipal(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.Principal, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the Principal element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                if (string.Compare(xmlReader.Name, "PropertyRef", StringComparison.InvariantCulture) == 0)
                {
                    m_childPropertyRefElements.Add(new OracleEFPropertyRef(xmlReader, this));
                }
            }
        }

        /// <summary>
        /// Gets the RoleName of Principal element member.
        /// </summary>
        internal string RoleName
        {
            get
            {
                if(m_attributes.ContainsKey("Role"))
                {
                    return m_attributes["Role"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the reference to the corresponding AssociationEnd member.
        /// </summary>
        internal OracleEFAssociationEnd CorrespondingAssociationEndMember
        {
            get
            {
                return m_associationEnd;
            }
            set
            {
                m_associationEnd = value;
            }
        }

        /// <summary>
        /// Gets all the child PropertyRef elements.
        /// </summary>
        internal ArrayList Properties
        {
            get
            {
                return m_childPropertyRefElements;
            }
        }
    }

    /// <summary>
    /// Holds the Dependent role name and its PropertyRefs; its association end link is set the same
    /// way as for the Principal.
    /// </summary>
    internal class OracleEFDependent : OracleEFElement
    {
        OracleEFAssociationEnd m_associationEnd;
        ArrayList m_childPropertyRefElements = new ArrayList(1);

        /// <summary>
        /// Constructor of the Dependent element.
        /// </summary>
        internal OracleEFDependent(XmlReader xmlReader, OracleEFElement parent) :
            base(OracleEFElementType.Dependent, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Parses the Dependent element.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            //Parse all the attributes
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    //End of this node.
                    break;
                }

                if (string.Compare(xmlReader.Name, "PropertyRef", StringComparison.InvariantCulture) == 0)
                {
                    m_childPropertyRefElements.Add(new OracleEFPropertyRef(xmlReader, this));
                }
            }
        }

        /// <summary>
        /// Gets the RoleName of Dependent element member.
        /// </summary>
        internal string RoleName
        {
            get
            {
                if (m_attributes.ContainsKey("Role"))
                {
                    return m_attributes["Role"] as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the reference to the corresponding AssociationEnd member.
        /// </summary>
        internal OracleEFAssociationEnd CorrespondingAssociationEndMember
        {
            get
            {
                return m_associationEnd;
            }
            set
            {
                m_associationEnd = value;
            }
        }

        /// <summary>
        /// Gets all the child PropertyRef elements.
        /// </summary>
        internal ArrayList Properties
        {
            get
            {
                return m_childPropertyRefElements;
            }
        }
    }

}
