<?xml version="1.0" encoding="utf-8"?>
<!-- CREATE OR REPLACE VIEW from the SXML of a view (OracleScRelationalViewSXML,
     OracleScXMLViewSXML): its columns and its query. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>
  <xsl:template match="/ku:VIEW">
    <DDLS>
      <SQL_LIST_ITEM>
        <xsl:text>CREATE OR REPLACE VIEW </xsl:text>
        <xsl:if test="normalize-space(ku:SCHEMA) != ''">"<xsl:value-of select="ku:SCHEMA"/>".</xsl:if>
        <xsl:text>"</xsl:text><xsl:value-of select="ku:NAME"/><xsl:text>"</xsl:text>
        <xsl:if test="ku:RELATIONAL_VIEW/ku:COL_LIST/ku:COL_LIST_ITEM">
          <xsl:text> (</xsl:text>
          <xsl:for-each select="ku:RELATIONAL_VIEW/ku:COL_LIST/ku:COL_LIST_ITEM">
            <xsl:if test="position() &gt; 1">, </xsl:if>"<xsl:value-of select="ku:NAME"/>"</xsl:for-each>
          <xsl:text>)</xsl:text>
        </xsl:if>
        <xsl:text> AS </xsl:text>
        <xsl:value-of select="ku:SUBQUERY"/>
      </SQL_LIST_ITEM>
    </DDLS>
  </xsl:template>
</xsl:stylesheet>
