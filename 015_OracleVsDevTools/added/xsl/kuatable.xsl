<?xml version="1.0" encoding="utf-8"?>
<!-- ALTER TABLE statements from the SXML difference of two tables
     (OracleScRelationalTableSXML.LoadFromDiff). A column or constraint item with src="2" is only in
     the source (added), with src="1" only in the target (dropped), and without src it differs
     (modified: element text is the source value, value1 the target's). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>

  <xsl:template match="/ku:TABLE">
    <xsl:variable name="table"><xsl:call-template name="TableName"/></xsl:variable>
    <DDLS>
      <!-- constraints that go are dropped first, then columns change, then constraints are added -->
      <xsl:for-each select="ku:RELATIONAL_TABLE/*/*[@src = '1' and (self::ku:PRIMARY_KEY_CONSTRAINT_LIST_ITEM or self::ku:UNIQUE_KEY_CONSTRAINT_LIST_ITEM or self::ku:CHECK_CONSTRAINT_LIST_ITEM)]">
        <SQL_LIST_ITEM>ALTER TABLE <xsl:value-of select="$table"/> DROP CONSTRAINT "<xsl:value-of select="ku:NAME"/>"</SQL_LIST_ITEM>
      </xsl:for-each>
      <xsl:for-each select="ku:RELATIONAL_TABLE/ku:COL_LIST/ku:COL_LIST_ITEM">
        <SQL_LIST_ITEM>
          <xsl:text>ALTER TABLE </xsl:text><xsl:value-of select="$table"/>
          <xsl:choose>
            <xsl:when test="@src = '2'"> ADD (<xsl:call-template name="ColumnDef"/>)</xsl:when>
            <xsl:when test="@src = '1'"> DROP COLUMN "<xsl:value-of select="ku:NAME[1]"/>"</xsl:when>
            <xsl:otherwise>
              <xsl:text> MODIFY ("</xsl:text><xsl:value-of select="ku:NAME[1]"/><xsl:text>" </xsl:text>
              <xsl:call-template name="DataType"/>
              <xsl:if test="ku:DEFAULT">
                <xsl:text> DEFAULT </xsl:text>
                <xsl:choose>
                  <xsl:when test="normalize-space(ku:DEFAULT) != ''"><xsl:value-of select="normalize-space(ku:DEFAULT)"/></xsl:when>
                  <xsl:otherwise>NULL</xsl:otherwise>
                </xsl:choose>
              </xsl:if>
              <xsl:if test="ku:NOT_NULL/@src = '2'"> NOT NULL</xsl:if>
              <xsl:if test="ku:NOT_NULL/@src = '1'"> NULL</xsl:if>
              <xsl:text>)</xsl:text>
            </xsl:otherwise>
          </xsl:choose>
        </SQL_LIST_ITEM>
      </xsl:for-each>
      <xsl:for-each select="ku:RELATIONAL_TABLE/*/*[@src = '2' and (self::ku:PRIMARY_KEY_CONSTRAINT_LIST_ITEM or self::ku:UNIQUE_KEY_CONSTRAINT_LIST_ITEM or self::ku:CHECK_CONSTRAINT_LIST_ITEM)]">
        <SQL_LIST_ITEM>ALTER TABLE <xsl:value-of select="$table"/> ADD <xsl:call-template name="ConstraintDef"/></SQL_LIST_ITEM>
      </xsl:for-each>
    </DDLS>
  </xsl:template>
  <!-- the same named templates as kustabld.xsl -->
  <!-- "SCHEMA"."NAME"; the target schema (value1) when both are given -->
  <xsl:template name="TableName">
    <xsl:choose>
      <xsl:when test="ku:SCHEMA/@value1">"<xsl:value-of select="ku:SCHEMA/@value1"/>".</xsl:when>
      <xsl:when test="ku:SCHEMA">"<xsl:value-of select="ku:SCHEMA"/>".</xsl:when>
    </xsl:choose>
    <xsl:text>"</xsl:text><xsl:value-of select="ku:NAME"/><xsl:text>"</xsl:text>
  </xsl:template>

  <!-- a column of COL_LIST: "NAME" type [DEFAULT ...] [NOT NULL] -->
  <xsl:template name="ColumnDef">
    <xsl:text>"</xsl:text><xsl:value-of select="ku:NAME[1]"/><xsl:text>" </xsl:text>
    <xsl:call-template name="DataType"/>
    <xsl:if test="normalize-space(ku:DEFAULT) != ''"> DEFAULT <xsl:value-of select="normalize-space(ku:DEFAULT)"/></xsl:if>
    <xsl:if test="ku:NOT_NULL"> NOT NULL</xsl:if>
  </xsl:template>

  <xsl:template name="DataType">
    <xsl:variable name="dt" select="normalize-space(ku:DATATYPE)"/>
    <xsl:value-of select="$dt"/>
    <xsl:choose>
      <xsl:when test="($dt = 'VARCHAR2' or $dt = 'NVARCHAR2' or $dt = 'VARCHAR' or $dt = 'CHAR' or $dt = 'NCHAR' or $dt = 'RAW')
                      and normalize-space(ku:LENGTH) != ''">
        <xsl:text>(</xsl:text><xsl:value-of select="normalize-space(ku:LENGTH)"/>
        <xsl:if test="ku:CHAR_SEMANTICS = 'C' and ($dt = 'VARCHAR2' or $dt = 'VARCHAR' or $dt = 'CHAR')"> CHAR</xsl:if>
        <xsl:text>)</xsl:text>
      </xsl:when>
      <xsl:when test="($dt = 'NUMBER' or $dt = 'FLOAT') and normalize-space(ku:PRECISION) != ''">
        <xsl:text>(</xsl:text><xsl:value-of select="normalize-space(ku:PRECISION)"/>
        <xsl:if test="$dt = 'NUMBER' and normalize-space(ku:SCALE) != ''">,<xsl:value-of select="normalize-space(ku:SCALE)"/></xsl:if>
        <xsl:text>)</xsl:text>
      </xsl:when>
    </xsl:choose>
  </xsl:template>

  <!-- CONSTRAINT "NAME" PRIMARY KEY|UNIQUE (columns) | CHECK (condition) -->
  <xsl:template name="ConstraintDef">
    <xsl:if test="normalize-space(ku:NAME) != ''">CONSTRAINT "<xsl:value-of select="ku:NAME"/>" </xsl:if>
    <xsl:choose>
      <xsl:when test="self::ku:PRIMARY_KEY_CONSTRAINT_LIST_ITEM">PRIMARY KEY (<xsl:call-template name="ColumnNames"/>)</xsl:when>
      <xsl:when test="self::ku:UNIQUE_KEY_CONSTRAINT_LIST_ITEM">UNIQUE (<xsl:call-template name="ColumnNames"/>)</xsl:when>
      <xsl:otherwise>CHECK (<xsl:value-of select="ku:CONDITION"/>)</xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="ColumnNames">
    <xsl:for-each select="ku:COL_LIST/ku:COL_LIST_ITEM">
      <xsl:if test="position() &gt; 1">, </xsl:if>"<xsl:value-of select="ku:NAME"/>"</xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
