<?xml version="1.0" encoding="UTF-8"?>
<!-- The audit report as an HTML table, each abbreviation linked to the rule's description page in the QA home
     (<docs path>/<inspector>/docs/<language>/<id>.html, as the QA views look it up). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8"/>

  <xsl:template match="/root">
    <html>
      <head><title><xsl:value-of select="header/@title"/></title></head>
      <body>
        <h1><xsl:value-of select="header/@title"/></h1>
        <table border="1" cellspacing="0" cellpadding="3">
          <tr>
            <th><xsl:value-of select="header/abbr/@name"/></th>
            <th><xsl:value-of select="header/severity/@name"/></th>
            <th><xsl:value-of select="header/text/@name"/></th>
            <th><xsl:value-of select="header/resource/@name"/></th>
            <th><xsl:value-of select="header/file/@name"/></th>
            <th><xsl:value-of select="header/line/@name"/></th>
          </tr>
          <xsl:apply-templates select="audit"/>
        </table>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="audit">
    <xsl:variable name="severity" select="concat('id', @severity)"/>
    <tr>
      <td><xsl:call-template name="abbr"/></td>
      <td><xsl:value-of select="/root/severity/*[name() = $severity]/@name"/></td>
      <td><xsl:value-of select="@message"/></td>
      <td><xsl:value-of select="@resource"/></td>
      <td><xsl:value-of select="@url"/></td>
      <td><xsl:value-of select="@line"/></td>
    </tr>
    <xsl:apply-templates select="audit"/>
  </xsl:template>

  <xsl:template name="abbr">
    <a href="{/root/docs/@path}/{@inspector}/docs/{/root/project/@language}/{@audit-id}.html"><xsl:value-of select="@audit-id"/></a>
  </xsl:template>
</xsl:stylesheet>
