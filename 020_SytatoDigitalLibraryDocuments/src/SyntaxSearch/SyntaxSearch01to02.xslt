<?xml version="1.0" encoding="utf-8"?>
<!-- Upgrades a saved syntax search from version 0.1 to 0.2: the query's version becomes 0.2 and each
     query-target of type "original-text" becomes one of type "resource-database"; everything else is copied. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="@* | node()">
    <xsl:copy>
      <xsl:apply-templates select="@* | node()" />
    </xsl:copy>
  </xsl:template>
  <xsl:template match="/*/@version">
    <xsl:attribute name="version">0.2</xsl:attribute>
  </xsl:template>
  <xsl:template match="query-target/@type[. = 'original-text']">
    <xsl:attribute name="type">resource-database</xsl:attribute>
  </xsl:template>
</xsl:stylesheet>
