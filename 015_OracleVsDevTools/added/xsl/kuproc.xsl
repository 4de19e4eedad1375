<?xml version="1.0" encoding="utf-8"?>
<!-- CREATE OR REPLACE for PL/SQL units from their SXML (OracleScCodeObjectSXML
     for procedures and functions, OracleScPackageSXML for a package and its body): one statement
     per unit (each SOURCE_LINES), its source with the owner-qualified name when SCHEMA_OBJ is given.
     The source ends in a "/" line, which is left out: the generator ends each statement with one.
     The compiler settings (ALTER_..._T) are not scripted. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="no"/>

  <xsl:template match="/">
    <DDLS>
      <xsl:for-each select="//SOURCE_LINES">
        <SQL_LIST_ITEM>
          <xsl:text>CREATE OR REPLACE </xsl:text>
          <xsl:for-each select="SOURCE_LINES_ITEM[not(position() = last() and normalize-space(SOURCE) = '/')]">
            <xsl:variable name="src">
              <xsl:call-template name="StripSlash"><xsl:with-param name="s" select="SOURCE"/></xsl:call-template>
            </xsl:variable>
            <xsl:choose>
              <xsl:when test="position() = 1 and ../../SCHEMA_OBJ/OWNER_NAME and number(POST_NAME_OFF) &gt; 0">
                <xsl:value-of select="translate(../../SCHEMA_OBJ/TYPE_NAME, '_', ' ')"/>
                <xsl:text> "</xsl:text><xsl:value-of select="../../SCHEMA_OBJ/OWNER_NAME"/>
                <xsl:text>"."</xsl:text><xsl:value-of select="../../SCHEMA_OBJ/NAME"/><xsl:text>"</xsl:text>
                <xsl:value-of select="substring($src, number(POST_NAME_OFF))"/>
              </xsl:when>
              <xsl:otherwise><xsl:value-of select="$src"/></xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
        </SQL_LIST_ITEM>
      </xsl:for-each>
    </DDLS>
  </xsl:template>

  <!-- the source without its closing "/" line -->
  <xsl:template name="StripSlash">
    <xsl:param name="s"/>
    <xsl:variable name="n" select="string-length($s)"/>
    <xsl:choose>
      <xsl:when test="substring($s, $n - 3) = '&#13;&#10;/&#10;'"><xsl:value-of select="substring($s, 1, $n - 4)"/></xsl:when>
      <xsl:when test="substring($s, $n - 2) = '&#10;/&#10;'"><xsl:value-of select="substring($s, 1, $n - 3)"/></xsl:when>
      <xsl:when test="substring($s, $n - 1) = '/&#10;'"><xsl:value-of select="substring($s, 1, $n - 2)"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$s"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
