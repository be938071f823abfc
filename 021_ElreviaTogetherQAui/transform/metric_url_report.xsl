<?xml version="1.0" encoding="UTF-8"?>
<!-- The metric report of metric_simple_report.xsl, each metric's id linked to its description page in the QA home
     (<docs path>/metric/docs/<language>/<id>.html, as the QA views look it up). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="metric_simple_report.xsl"/>

  <xsl:template match="column">
    <th title="{@name}"><a href="{/root/docs/@path}/metric/docs/{/root/project/@language}/{@metric-id}.html"><xsl:value-of select="@metric-id"/></a></th>
  </xsl:template>
</xsl:stylesheet>
