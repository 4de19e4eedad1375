/*
 * Enumerations of the choices for enumerated filter properties. Each one starts with All, which as
 * value zero is what an unassigned field of that type holds.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
  // Possible values for enumerated filter properties
  internal enum OracleConditionValueUDTType { All, Collection, Object }
  internal enum OracleConditionValueQueueType { All, Normal, Exception }
  internal enum OracleConditionValueQueueTablePayloadType { All, Object, Raw }
  internal enum OracleConditionValueAccountStatus { All, Open, Locked, Expired, LockedTimed, ExpiredGrace, Expiry, Unlocked, Unknown, Open1 }
  internal enum OracleConditionValueAuthentication { All, External, Global, Normal }
  internal enum OracleConditionValueYesNo { All, Yes, No }
  internal enum OracleConditionValueXMLSchemaLocal { All, Local, Global }
}
