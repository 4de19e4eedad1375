/*
 * An attachment is a named entity with an arbitrary Data object, uint Flags and an Update event. A
 * container adds attachments with notification flags, removes and lists them, and receives their
 * updates through AttachmentUpdate, which has the same signature as AttachmentUpdateHandler.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal delegate void AttachmentUpdateHandler(IOracleScAttachment source, AttachmentUpdateArgs e);

  internal interface IOracleScAttachment : IOracleScNamedEntity
  {
    event AttachmentUpdateHandler Update;

    object Data { get; set; }
    uint Flags { get; set; }
  }

  internal interface IOracleScAttachmentContainer
  {
    bool AddAttachment(IOracleScAttachment attachment, uint notificationFlags);
    bool RemoveAttachment(IOracleScAttachment attachment);

    IEnumerable<IOracleScAttachment> Attachments { get; }

    void AttachmentUpdate(IOracleScAttachment source, AttachmentUpdateArgs e);
  }

  internal enum EventType
  {
    DML = 0,
    DDL,
    DATABASE,
    INVALID
  }
}
