<?xml version="1.0" encoding="utf-8"?>
<!-- CREATE ROLE from the SXML of a role (OracleScRoleSXML: its name only). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>
  <xsl:template match="/ku:ROLE">
    <DDLS>
      <SQL_LIST_ITEM>CREATE ROLE "<xsl:value-of select="ku:NAME"/>"</SQL_LIST_ITEM>
    </DDLS>
  </xsl:template>
</xsl:stylesheet>
