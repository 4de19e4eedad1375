<?xml version="1.0" encoding="utf-8"?>
<!-- CREATE SYNONYM from the SXML of a synonym (OracleScSynonymSXML). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>
  <xsl:template match="/ku:SYNONYM">
    <DDLS>
      <SQL_LIST_ITEM>
        <xsl:text>CREATE </xsl:text>
        <xsl:if test="ku:SCHEMA = 'PUBLIC'">PUBLIC </xsl:if>
        <xsl:text>SYNONYM </xsl:text>
        <xsl:if test="ku:SCHEMA and ku:SCHEMA != 'PUBLIC'">"<xsl:value-of select="ku:SCHEMA"/>".</xsl:if>
        <xsl:text>"</xsl:text><xsl:value-of select="ku:NAME"/><xsl:text>" FOR </xsl:text>
        <xsl:if test="normalize-space(ku:OBJECT_SCHEMA) != ''">"<xsl:value-of select="ku:OBJECT_SCHEMA"/>".</xsl:if>
        <xsl:text>"</xsl:text><xsl:value-of select="ku:OBJECT_NAME"/><xsl:text>"</xsl:text>
        <xsl:if test="normalize-space(ku:DB_LINK) != ''">@<xsl:value-of select="ku:DB_LINK"/></xsl:if>
      </SQL_LIST_ITEM>
    </DDLS>
  </xsl:template>
</xsl:stylesheet>
