<?xml version="1.0" encoding="utf-8"?>
<!-- ALTER SEQUENCE from the SXML difference of two sequences
     (OracleScSequenceSXML.LoadFromDiff: the element text is the source value; CYCLE and ORDER
     carry src="2" when the source sets them, src="1" when it does not). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>
  <xsl:template match="/ku:SEQUENCE">
    <DDLS>
      <xsl:if test="ku:INCREMENT or ku:MINVALUE or ku:MAXVALUE or ku:CYCLE or ku:CACHE or ku:ORDER">
        <SQL_LIST_ITEM>
          <xsl:text>ALTER SEQUENCE </xsl:text>
          <xsl:if test="ku:SCHEMA">"<xsl:value-of select="ku:SCHEMA"/>".</xsl:if>
          <xsl:text>"</xsl:text><xsl:value-of select="ku:NAME"/><xsl:text>"</xsl:text>
          <xsl:if test="ku:INCREMENT"> INCREMENT BY <xsl:value-of select="ku:INCREMENT"/></xsl:if>
          <xsl:if test="ku:MINVALUE"> MINVALUE <xsl:value-of select="ku:MINVALUE"/></xsl:if>
          <xsl:if test="ku:MAXVALUE"> MAXVALUE <xsl:value-of select="ku:MAXVALUE"/></xsl:if>
          <xsl:for-each select="ku:CYCLE">
            <xsl:choose>
              <xsl:when test="@src = '2'"> CYCLE</xsl:when>
              <xsl:otherwise> NOCYCLE</xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
          <xsl:for-each select="ku:CACHE">
            <xsl:choose>
              <xsl:when test="number(.) &gt; 1"> CACHE <xsl:value-of select="."/></xsl:when>
              <xsl:otherwise> NOCACHE</xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
          <xsl:for-each select="ku:ORDER">
            <xsl:choose>
              <xsl:when test="@src = '2'"> ORDER</xsl:when>
              <xsl:otherwise> NOORDER</xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
        </SQL_LIST_ITEM>
      </xsl:if>
    </DDLS>
  </xsl:template>
</xsl:stylesheet>
