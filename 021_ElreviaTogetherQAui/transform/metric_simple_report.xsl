<?xml version="1.0" encoding="UTF-8"?>
<!-- The metric report as an HTML table: a column per metric (its id, as the metrics view heads it, its name as the
     heading's title) and a row per element of the saved list with its values (SaveMetric writes the XML; each
     element's metrics come in the columns' order). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8"/>

  <xsl:template match="/root">
    <html>
      <head><title><xsl:value-of select="header/@title"/></title></head>
      <body>
        <h1><xsl:value-of select="header/@title"/></h1>
        <table border="1" cellspacing="0" cellpadding="3">
          <tr>
            <th><xsl:value-of select="header/@name"/></th>
            <xsl:apply-templates select="header/column"/>
          </tr>
          <xsl:apply-templates select="subject"/>
        </table>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="column">
    <th title="{@name}"><xsl:value-of select="@metric-id"/></th>
  </xsl:template>

  <xsl:template match="subject">
    <tr>
      <td><xsl:value-of select="@fullName"/></td>
      <xsl:for-each select="metric">
        <td><xsl:value-of select="@value"/></td>
      </xsl:for-each>
    </tr>
  </xsl:template>
</xsl:stylesheet>
