<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="common.xslt"/>
  <xsl:variable name="version" select="'7.0'"/>
  <xsl:template match="/DalsaVio/skPolicy">
    <SKSecurityPolicy>
      <xsl:apply-templates select="@*|node()"/>
    </SKSecurityPolicy>
  </xsl:template>
  <!-- Deprecated attributes are dropped and reported; SystemControl's Loki stays. -->
  <xsl:template match="TrustedApplication/@Loki|@enforcementGuid">
    <xsl:message>DEPRECATED_ATTRIBUTE|<xsl:value-of select="name()"/></xsl:message>
  </xsl:template>
</xsl:stylesheet>
