<?xml version="1.0" encoding="utf-8"?>
<!-- Turns Device.GetAsXml (root "tp2") and the configuration check report (root "tp2-check") into
     HTML for PrintPreviewDialog, which takes the body and the style block. Image names are relative:
     the dialog puts the icon folder in front of them (E<n>.png from the element tree's image list,
     IconError/IconWarning/IconInfo.png from the embedded resources). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" encoding="utf-8"/>

	<xsl:template match="/">
		<html>
			<head>
				<style type="text/css">
					body { font-family: Arial, sans-serif; font-size: 9pt; }
					div.child { margin-left: 20px; }
					h1 { font-size: 10pt; margin: 10px 0px 4px 0px; }
					img { vertical-align: middle; margin-right: 4px; border: 0px; }
					table { border-collapse: collapse; margin: 2px 0px 8px 0px; }
					caption { text-align: left; font-weight: bold; }
					th, td { border: 1px solid #A0A0A0; padding: 1px 4px; text-align: left; vertical-align: top; font-size: 9pt; }
					th, td.group { background-color: #E0E0E0; font-weight: bold; }
				</style>
			</head>
			<body><xsl:apply-templates/></body>
		</html>
	</xsl:template>

	<!-- An element: its heading, its parameters and objects, then its children indented. -->
	<xsl:template match="node">
		<div>
			<xsl:if test="parent::node"><xsl:attribute name="class">child</xsl:attribute></xsl:if>
			<h1><xsl:if test="@icon"><img src="{@icon}.png"/></xsl:if><xsl:value-of select="@caption"/></h1>
			<xsl:apply-templates select="parameters|objects"/>
			<xsl:apply-templates select="node"/>
		</div>
	</xsl:template>

	<!-- A group is followed by its parameters, as siblings or as its own children. -->
	<xsl:template match="parameters">
		<table>
			<caption><xsl:value-of select="@name"/></caption>
			<xsl:apply-templates select="group|parameter"/>
		</table>
	</xsl:template>

	<xsl:template match="group">
		<tr><td class="group" colspan="2"><xsl:value-of select="@name"/></td></tr>
		<xsl:apply-templates select="parameter"/>
	</xsl:template>

	<xsl:template match="parameter">
		<tr><td><xsl:value-of select="@item"/></td><td><xsl:value-of select="@value"/>&#160;</td></tr>
	</xsl:template>

	<xsl:template match="objects">
		<table>
			<caption><xsl:value-of select="@name"/></caption>
			<tr>
				<th><xsl:value-of select="@h_number"/></th>
				<th><xsl:value-of select="@h_name"/></th>
				<th><xsl:value-of select="@h_function"/></th>
				<th><xsl:value-of select="@h_type"/></th>
				<th><xsl:value-of select="@h_size"/></th>
				<th><xsl:value-of select="@h_flags"/></th>
				<th><xsl:value-of select="@h_priority"/></th>
				<th><xsl:value-of select="@h_ga"/></th>
			</tr>
			<xsl:for-each select="object">
				<tr>
					<td><xsl:value-of select="@number"/></td>
					<td><xsl:value-of select="@name"/></td>
					<td><xsl:value-of select="@function"/></td>
					<td><xsl:value-of select="@type"/>&#160;</td>
					<td><xsl:value-of select="@size"/>&#160;</td>
					<td><xsl:value-of select="@flags"/></td>
					<td><xsl:value-of select="@priority"/>&#160;</td>
					<td>
						<xsl:for-each select="groupaddress">
							<xsl:value-of select="@address"/>&#160;<xsl:value-of select="@caption"/><br/>
						</xsl:for-each>&#160;
					</td>
				</tr>
			</xsl:for-each>
		</table>
	</xsl:template>

	<!-- The check report: one row per finding with the icon of its severity. -->
	<xsl:template match="tp2-check">
		<table>
			<xsl:for-each select="error">
				<xsl:variable name="icon">
					<xsl:choose>
						<xsl:when test="@severity = 'Error'">IconError</xsl:when>
						<xsl:when test="@severity = 'Warning'">IconWarning</xsl:when>
						<xsl:otherwise>IconInfo</xsl:otherwise>
					</xsl:choose>
				</xsl:variable>
				<tr><td><img src="{$icon}.png"/></td><td><xsl:value-of select="."/></td></tr>
			</xsl:for-each>
		</table>
	</xsl:template>
</xsl:stylesheet>
