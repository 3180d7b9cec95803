<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="common.xslt"/>
  <xsl:variable name="version" select="'7.0'"/>
  <xsl:template match="/DalsaVio/AgentConfiguration">
    <SKAgent>
      <xsl:apply-templates select="@*|node()"/>
    </SKAgent>
  </xsl:template>
</xsl:stylesheet>
