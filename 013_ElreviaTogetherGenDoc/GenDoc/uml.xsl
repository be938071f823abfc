<?xml version="1.0" encoding="utf-8"?>
<!-- Documentation pages from the model's XML export (model.xml). Each page is an exsl:document
     element, which the generator's MultiOutputWriter turns into a file of its own; hrefs are
     absolute, under $outdir, each one expression (the writer takes the href's last text). -->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:exsl="http://exslt.org/common"
    exclude-result-prefixes="exsl">

  <xsl:param name="outdir" select="'.'"/>
  <xsl:param name="navigation" select="true()"/>
  <xsl:param name="images" select="true()"/>
  <xsl:param name="scope_param" select="'all'"/>
  <xsl:param name="root_element_name_param" select="''"/>
  <xsl:param name="lang" select="'en'"/>
  <xsl:param name="literals" select="''"/>
  <xsl:param name="prj_lang" select="'design'"/>
  <xsl:param name="viewType" select="'model'"/>
  <xsl:param name="tree_param" select="true()"/>
  <xsl:param name="index_param" select="true()"/>
  <xsl:param name="use_param" select="true()"/>
  <xsl:param name="help_param" select="true()"/>
  <xsl:param name="navbar_param" select="true()"/>
  <xsl:param name="split_param" select="false()"/>
  <xsl:param name="title_param" select="''"/>
  <xsl:param name="doctitle_param" select="''"/>
  <xsl:param name="header_param" select="''"/>
  <xsl:param name="footer_param" select="''"/>
  <xsl:param name="bottom_param" select="''"/>

  <xsl:key name="element" match="*[@name]" use="@id"/>

  <xsl:variable name="messages" select="document(concat('messages.', $lang, '.xml'))/messages"/>

  <xsl:variable name="title">
    <xsl:choose>
      <xsl:when test="string($title_param) != ''"><xsl:value-of select="$title_param"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$root_element_name_param"/></xsl:otherwise>
    </xsl:choose>
  </xsl:variable>

  <xsl:template match="/">
    <gendoc>
      <!-- Text closes the gendoc start tag before the first page opens. -->
      <xsl:text>&#10;</xsl:text>
      <exsl:document href="{concat($outdir, '/index.html')}">
        <html>
          <head><title><xsl:value-of select="$title"/></title></head>
          <frameset cols="25%,75%">
            <xsl:choose>
              <xsl:when test="$navigation">
                <frame src="navigation.html" name="packageListFrame"/>
              </xsl:when>
              <xsl:otherwise>
                <frame src="overview-frame.html" name="packageListFrame"/>
              </xsl:otherwise>
            </xsl:choose>
            <frame src="overview-summary.html" name="classFrame"/>
          </frameset>
        </html>
      </exsl:document>
      <exsl:document href="{concat($outdir, '/overview-frame.html')}">
        <html>
          <xsl:call-template name="head"><xsl:with-param name="root" select="''"/></xsl:call-template>
          <body>
            <xsl:for-each select="//Package">
              <a target="classFrame">
                <xsl:attribute name="href"><xsl:call-template name="package-path"/>/package-summary.html</xsl:attribute>
                <xsl:call-template name="package-name"/>
              </a><br/>
            </xsl:for-each>
          </body>
        </html>
      </exsl:document>
      <exsl:document href="{concat($outdir, '/overview-summary.html')}">
        <html>
          <xsl:call-template name="head"><xsl:with-param name="root" select="''"/></xsl:call-template>
          <body>
            <xsl:call-template name="header"/>
            <h1><xsl:value-of select="$doctitle_param"/></h1>
            <xsl:if test="//Package">
            <h2><xsl:value-of select="$messages/packages"/></h2>
            <ul>
              <xsl:for-each select="//Package">
                <li><a>
                  <xsl:attribute name="href"><xsl:call-template name="package-path"/>/package-summary.html</xsl:attribute>
                  <xsl:call-template name="package-name"/>
                </a></li>
              </xsl:for-each>
            </ul>
            </xsl:if>
            <xsl:call-template name="footer"/>
          </body>
        </html>
      </exsl:document>
      <xsl:apply-templates select="Model | //Package"/>
    </gendoc>
  </xsl:template>

  <!-- The model's own page is the package-summary.html at the output root. -->
  <xsl:template match="Model | Package">
    <xsl:variable name="path"><xsl:call-template name="package-path"/></xsl:variable>
    <xsl:variable name="root"><xsl:call-template name="root-path"/></xsl:variable>
    <exsl:document href="{concat($outdir, '/', $path, '/package-summary.html')}">
      <html>
        <xsl:call-template name="head"><xsl:with-param name="root" select="$root"/></xsl:call-template>
        <body>
          <xsl:call-template name="header"/>
          <h1><xsl:value-of select="$messages/package"/><xsl:text> </xsl:text><xsl:value-of select="self::Model/@name"/><xsl:call-template name="package-name"/></h1>
          <xsl:if test="Classifier">
            <h2><xsl:value-of select="$messages/classifiers"/></h2>
            <ul>
              <xsl:for-each select="Classifier">
                <li><a href="{@name}.html"><xsl:value-of select="@name"/></a></li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <xsl:if test="Diagram">
            <h2><xsl:value-of select="$messages/diagrams"/></h2>
            <ul>
              <xsl:for-each select="Diagram">
                <li><a href="{@file}"><xsl:value-of select="@name"/></a></li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <!-- The package view links an element with no page of its own to its anchor here. -->
          <xsl:if test="$viewType = 'model' and DesignElement">
            <ul>
              <xsl:for-each select="DesignElement/descendant-or-self::DesignElement">
                <li><a name="Ref{@id}"><xsl:value-of select="@name"/></a></li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <xsl:call-template name="hyperlinks"/>
          <xsl:call-template name="footer"/>
        </body>
      </html>
    </exsl:document>
    <xsl:apply-templates select="Classifier | Diagram">
      <xsl:with-param name="path" select="$path"/>
      <xsl:with-param name="root" select="$root"/>
    </xsl:apply-templates>
  </xsl:template>

  <xsl:template match="Classifier">
    <xsl:param name="path"/>
    <xsl:param name="root"/>
    <exsl:document href="{concat($outdir, '/', $path, '/', @name, '.html')}">
      <html>
        <xsl:call-template name="head"><xsl:with-param name="root" select="$root"/></xsl:call-template>
        <body>
          <xsl:call-template name="header"/>
          <h1><xsl:value-of select="@type"/><xsl:text> </xsl:text><xsl:value-of select="@name"/></h1>
          <p><xsl:value-of select="Property[@name='comment']"/></p>
          <xsl:if test="Field">
            <h2><xsl:value-of select="$messages/fields"/></h2>
            <ul>
              <xsl:for-each select="Field">
                <li><a name="{@elementName}"/><xsl:value-of select="@visibility"/><xsl:text> </xsl:text><xsl:value-of select="@type"/><xsl:if test="@isArray = 'true'">[]</xsl:if><xsl:text> </xsl:text><xsl:value-of select="@elementName"/></li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <xsl:if test="Method">
            <h2><xsl:value-of select="$messages/methods"/></h2>
            <ul>
              <xsl:for-each select="Method">
                <!-- The anchor is the name and the parameters' types joined by "/" (a library type by its own name; a type
                     that names no element as written, an array's "[]" too). -->
                <li><a><xsl:attribute name="name"><xsl:value-of select="@name"/>(<xsl:for-each select="Parameter"><xsl:if test="position() &gt; 1">/</xsl:if><xsl:value-of select="@systemType | @type[not(../@systemType)]"/><xsl:if test="@isArray = 'true' and not(@typeref | @systemType)">[]</xsl:if></xsl:for-each>)</xsl:attribute></a><xsl:value-of select="@visibility"/><xsl:text> </xsl:text><xsl:value-of select="ReturnType/@type"/><xsl:text> </xsl:text><xsl:value-of select="@name"/>(<xsl:for-each select="Parameter"><xsl:if test="position() &gt; 1">, </xsl:if><xsl:value-of select="@type"/><xsl:if test="@isArray = 'true'">[]</xsl:if><xsl:text> </xsl:text><xsl:value-of select="@elementName"/></xsl:for-each>)</li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <xsl:if test="Link | Extends[key('element', @idref)] | Implements[key('element', @idref)]">
            <h2><xsl:value-of select="$messages/links"/></h2>
            <ul>
              <xsl:for-each select="Link | Extends[key('element', @idref)][not(../Link[@metaclass = 'generalization']/@idref = @idref)] | Implements[key('element', @idref)][not(../Link[@metaclass = 'implementation']/@idref = @idref)]">
                <!-- The target's name opens its page where the target is a classifier that has one; an ancestor or interface
                     whose link is exported too (with private members) is listed once. -->
                <li><xsl:value-of select="@metaclass"/><xsl:if test="self::Extends">generalization</xsl:if><xsl:if test="self::Implements">implementation</xsl:if><xsl:text> </xsl:text><a><xsl:for-each select="key('element', @idref)[self::Classifier][parent::Package | parent::Model]"><xsl:attribute name="href"><xsl:value-of select="$root"/><xsl:call-template name="package-path"/><xsl:if test="parent::Package">/</xsl:if><xsl:value-of select="@name"/>.html</xsl:attribute></xsl:for-each><xsl:value-of select="@targetName | key('element', @idref[not(parent::Link)])/@name"/></a></li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <xsl:call-template name="hyperlinks"/>
          <xsl:call-template name="footer"/>
        </body>
      </html>
    </exsl:document>
  </xsl:template>

  <xsl:template match="Diagram">
    <xsl:param name="path"/>
    <xsl:param name="root"/>
    <exsl:document href="{concat($outdir, '/', $path, '/', @file)}">
      <html>
        <xsl:call-template name="head"><xsl:with-param name="root" select="$root"/></xsl:call-template>
        <body>
          <xsl:call-template name="header"/>
          <h1><xsl:value-of select="$messages/diagram"/><xsl:text> </xsl:text><xsl:value-of select="@name"/></h1>
          <!-- The diagram view links an element with no page of its own to its anchor here. -->
          <xsl:if test="$viewType = 'diagram' and .//DiagramReference">
            <ul>
              <xsl:for-each select=".//DiagramReference">
                <li><a name="Ref{@element}"><xsl:value-of select="key('element', @element)/@name"/></a></li>
              </xsl:for-each>
            </ul>
          </xsl:if>
          <xsl:if test="$images">
            <!-- Content (a no-break space) keeps the frame's end tag: the writer closes an empty element as <iframe/>. -->
            <iframe src="doc-files/{@file}" name="imageFrame" width="100%" height="80%"><xsl:text>&#160;</xsl:text></iframe>
          </xsl:if>
          <xsl:call-template name="hyperlinks"/>
          <xsl:call-template name="footer"/>
        </body>
      </html>
    </exsl:document>
  </xsl:template>

  <!-- The element's hyperlinks (028 exports its web and file links as Property hyperlinks, each opening its idref). -->
  <xsl:template name="hyperlinks">
    <xsl:if test="Property[@name = 'hyperlinks']">
      <h2><xsl:value-of select="$messages/hyperlinks"/></h2>
      <ul>
        <xsl:for-each select="Property[@name = 'hyperlinks']">
          <li><a href="{@idref}"><xsl:value-of select="."/></a></li>
        </xsl:for-each>
      </ul>
    </xsl:if>
  </xsl:template>

  <xsl:template name="head">
    <xsl:param name="root"/>
    <head>
      <title><xsl:value-of select="$title"/></title>
      <link rel="stylesheet" type="text/css" href="{$root}stylesheet.css"/>
    </head>
  </xsl:template>

  <xsl:template name="header">
    <xsl:if test="string($header_param) != ''"><div class="header"><xsl:value-of select="$header_param"/></div></xsl:if>
  </xsl:template>

  <xsl:template name="footer">
    <xsl:if test="string($footer_param) != ''"><div class="footer"><xsl:value-of select="$footer_param"/></div></xsl:if>
    <xsl:if test="string($bottom_param) != ''"><div class="bottom"><xsl:value-of select="$bottom_param"/></div></xsl:if>
  </xsl:template>

  <!-- The package's folder under the output root, e.g. "orders/sub". -->
  <xsl:template name="package-path">
    <xsl:for-each select="ancestor-or-self::Package">
      <xsl:if test="position() &gt; 1">/</xsl:if>
      <xsl:value-of select="@name"/>
    </xsl:for-each>
  </xsl:template>

  <xsl:template name="package-name">
    <xsl:for-each select="ancestor-or-self::Package">
      <xsl:if test="position() &gt; 1">.</xsl:if>
      <xsl:value-of select="@name"/>
    </xsl:for-each>
  </xsl:template>

  <!-- From the package's folder back to the output root, e.g. "../../". -->
  <xsl:template name="root-path">
    <xsl:for-each select="ancestor-or-self::Package">../</xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
