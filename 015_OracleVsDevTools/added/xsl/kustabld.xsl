<?xml version="1.0" encoding="utf-8"?>
<!-- CREATE TABLE from the SXML of a table (OracleScRelationalTableSXML,
     OracleScXMLTableSXML): the columns, and the primary key, unique and check constraints. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ku="http://xmlns.oracle.com/ku">
  <xsl:output method="xml" indent="no"/>

  <xsl:template match="/ku:TABLE">
    <DDLS>
      <SQL_LIST_ITEM>
        <xsl:text>CREATE TABLE </xsl:text>
        <xsl:call-template name="TableName"/>
        <xsl:text> (</xsl:text>
        <xsl:for-each select="ku:RELATIONAL_TABLE/ku:COL_LIST/ku:COL_LIST_ITEM">
          <xsl:if test="position() &gt; 1">, </xsl:if>
          <xsl:call-template name="ColumnDef"/>
        </xsl:for-each>
        <xsl:for-each select="ku:RELATIONAL_TABLE/ku:PRIMARY_KEY_CONSTRAINT_LIST/ku:PRIMARY_KEY_CONSTRAINT_LIST_ITEM
                              | ku:RELATIONAL_TABLE/ku:UNIQUE_KEY_CONSTRAINT_LIST/ku:UNIQUE_KEY_CONSTRAINT_LIST_ITEM
                              | ku:RELATIONAL_TABLE/ku:CHECK_CONSTRAINT_LIST/ku:CHECK_CONSTRAINT_LIST_ITEM">
          <xsl:text>, </xsl:text>
          <xsl:call-template name="ConstraintDef"/>
        </xsl:for-each>
        <xsl:text>)</xsl:text>
      </SQL_LIST_ITEM>
    </DDLS>
  </xsl:template>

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
