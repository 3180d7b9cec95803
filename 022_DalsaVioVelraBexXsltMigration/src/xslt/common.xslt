<?xml version="1.0" encoding="utf-8"?>
<!-- Imported by every conversion: copies the policy, stamps the target version ($version, set by
     the importing style sheet) on the root and aborts on a file that holds not exactly one policy. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8"/>
  <xsl:variable name="version" select="''"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="/DalsaVio">
    <xsl:copy>
      <xsl:apply-templates select="@*"/>
      <xsl:attribute name="Console"><xsl:value-of select="$version"/></xsl:attribute>
      <xsl:apply-templates select="node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="/DalsaVio[count(*) != 1]" priority="1">
    <xsl:message terminate="yes">ABORTED_CONVERSION|__g_xslt_invalid_file__</xsl:message>
  </xsl:template>
</xsl:stylesheet>
