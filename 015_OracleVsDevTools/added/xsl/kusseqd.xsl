<?xml version="1.0" encoding="utf-8"?>
<!-- CREATE SEQUENCE from the SXML of a sequence (OracleScSequenceSXML). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>
  <xsl:template match="/ku:SEQUENCE">
    <DDLS>
      <SQL_LIST_ITEM>
        <xsl:text>CREATE SEQUENCE </xsl:text>
        <xsl:if test="ku:SCHEMA">"<xsl:value-of select="ku:SCHEMA"/>".</xsl:if>
        <xsl:text>"</xsl:text><xsl:value-of select="ku:NAME"/><xsl:text>"</xsl:text>
        <xsl:if test="ku:INCREMENT"> INCREMENT BY <xsl:value-of select="ku:INCREMENT"/></xsl:if>
        <xsl:if test="ku:START_WITH"> START WITH <xsl:value-of select="ku:START_WITH"/></xsl:if>
        <xsl:if test="ku:MINVALUE"> MINVALUE <xsl:value-of select="ku:MINVALUE"/></xsl:if>
        <xsl:if test="ku:MAXVALUE"> MAXVALUE <xsl:value-of select="ku:MAXVALUE"/></xsl:if>
        <xsl:choose>
          <xsl:when test="ku:CYCLE"> CYCLE</xsl:when>
          <xsl:otherwise> NOCYCLE</xsl:otherwise>
        </xsl:choose>
        <xsl:choose>
          <xsl:when test="ku:CACHE and number(ku:CACHE) &gt; 1"> CACHE <xsl:value-of select="ku:CACHE"/></xsl:when>
          <xsl:when test="ku:CACHE"> NOCACHE</xsl:when>
        </xsl:choose>
        <xsl:choose>
          <xsl:when test="ku:ORDER"> ORDER</xsl:when>
          <xsl:otherwise> NOORDER</xsl:otherwise>
        </xsl:choose>
      </SQL_LIST_ITEM>
    </DDLS>
  </xsl:template>
</xsl:stylesheet>
