<?xml version="1.0" encoding="UTF-8"?>
<!-- The audit report of simple_report.xsl, each abbreviation linked to the rule's description page in the QA home
     (<docs path>/<inspector>/docs/<language>/<id>.html, as the QA views look it up). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="simple_report.xsl"/>

  <xsl:template name="abbr">
    <a href="{/root/docs/@path}/{@inspector}/docs/{/root/project/@language}/{@audit-id}.html"><xsl:value-of select="@audit-id"/></a>
  </xsl:template>
</xsl:stylesheet>
